/*
 * Holds one fighter's stats for a battle. Init sets all of them once and starts current HP at the
 * maximum; after that only CurrentHp changes, and the fighter counts as dead once it falls to zero
 * or below.
 */
using UnityEngine;

/// <summary>
/// A fighter's battle stats, kept on its monster object for one battle.
/// </summary>
public class BattleMonster : MonoBehaviour
{
	private float maxHp;
	private float currentHp;
	private float attack;
	private float defense;
	private Element elementType;
	private Skill skill;

	public void Init(float maxHp, float attack, float defense, Element element, Skill skill)
	{
		this.maxHp = maxHp;
		this.currentHp = maxHp;
		this.attack = attack;
		this.defense = defense;
		this.elementType = element;
		this.skill = skill;
	}

	public float MaxHp
	{
		get { return maxHp; }
	}

	public float CurrentHp
	{
		get { return currentHp; }
		set { currentHp = value; }
	}

	public float Attack
	{
		get { return attack; }
	}

	public float Defense
	{
		get { return defense; }
	}

	public Element ElementType
	{
		get { return elementType; }
	}

	public Skill Skill
	{
		get { return skill; }
	}

	public bool IsDead
	{
		// Zero counts as dead, so a hit that leaves exactly 0 HP ends the fighter.
		get { return currentHp <= 0f; }
	}
}
