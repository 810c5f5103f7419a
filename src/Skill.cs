/*
 * Defines skill data as an asset. SkillManager finds it by skillId, and Monster holds it.
 */
using UnityEngine;

public class Skill : ScriptableObject {
	public string skillId;
	public string skillName;
	public string description;
	public int reqPower;
	public SkillType skillType;
	public float initalDamage;
	public float effectChance;
	public float effectValue;
	public float effectDuration;
	public int attackCount;
	public float interval;
	public string damagePath;
	public string effectPath;
	public string iconPath;
}
