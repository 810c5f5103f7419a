/*
 * Loads all Skill assets once. GetSkill returns null when no skillId matches.
 */
using UnityEngine;
using System.Linq;

public static class SkillManager {
	static private Skill[] skillList;

	static SkillManager()
	{
		skillList = Resources.LoadAll<Skill>("Data/SkillData");
	}
	
	public static Skill GetSkill(string skillId)
	{
		return skillList.FirstOrDefault(x => x.skillId == skillId);
	}
}
