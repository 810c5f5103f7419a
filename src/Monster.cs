/*
 * Models one owned monster whose hunger drains and experience grows with elapsed server time while
 * it is active. The stored fields (level, exp, hunger, lastUpdateTime) are a saved baseline, and
 * the current* fields are values derived from that baseline up to currentUpdateTime. Getters
 * recompute the derived values at most once per 10 ms. UpdateStats folds them back into the
 * baseline. Feeding, exp gain and activation changes fold first, so time already elapsed is
 * counted before the new change applies.
 */
using UnityEngine;
using System;

public class Monster
{
	private readonly string monsterId;
	private MonsterType monsterType;
	private int level;
	private float exp;
	private int maxExp;
	private float hunger;
	private Skill skill;
	private DateTime lastUpdateTime;
	private string monName;
	private int useCount;
	
	private bool isActive;
	private Artifact artifact;

	private DateTime creationTime;

	#region CurrentInfo
	// These current statuses are for saving calculation of time-wise statuses (like hunger, level)
	// Current updated time of monster, aka server time when getter was called
	private DateTime currentUpdateTime;
	private float currentHunger;
	private float currentExp;
	private int currentMaxExp;
	private int currentLevel;
	#endregion

	// Note that Id is the same even if Tier changes
	public Monster(string monsterId, MonsterType monsterType, Skill skill, int level, float exp, float hunger, DateTime lastUpdateTime, string monName, int useCount, Artifact artifact, DateTime creationTime)
	{
		this.monsterId = monsterId;
		this.monsterType = monsterType;
		this.skill = skill;
		this.level = level;
		this.exp = exp;
		this.hunger = hunger;
		this.lastUpdateTime = lastUpdateTime;
		this.monName = monName;
		// maxExp is always derived from level, never passed in, so the saved data only needs the
		// level.
		maxExp = LevelManager.GetMonsterMaxExp(level);
		this.useCount = useCount;
		this.artifact = artifact;

		this.creationTime = creationTime;

		// Initialize current stats
		currentLevel = level;
		// Mirroring the baseline lets the getters return valid values before any recomputation has
		// run.
		this.currentHunger = hunger;
		this.currentExp = exp;
		currentMaxExp = maxExp;
		this.currentUpdateTime = lastUpdateTime;
	}
	
	public void InitMon(bool isActive)
	{
		this.isActive = isActive;
	}
	
	public void Evolve(MonsterType monsterType)
	{
		// Level goes through the getter, so exp earned since the last update can raise the level
		// before the +1 is added. Exp then resets to 0, and hunger refills to the new type's
		// maximum.
		level = Level + 1;
		this.monsterType = monsterType;
		exp = 0;
		maxExp = LevelManager.GetMonsterMaxExp(level);
		hunger = monsterType.hunger;
		skill = SkillManager.GetSkill(monsterType.skillId);
		lastUpdateTime = ServerTimeCache.UtcNow;
		monName = monsterType.monName;

		this.currentLevel = level;
		this.currentHunger = hunger;
		this.currentExp = exp;
		this.currentMaxExp = maxExp;
		this.currentUpdateTime = lastUpdateTime;
	}

	// This function used to update internal stats of monster class
	public void UpdateStats() {
		// Inactive monsters are frozen, so their baseline is never advanced by time.
		if (isActive)
		{
			UpdateCurrentStats();
			hunger = currentHunger;
			exp = currentExp;
			maxExp = currentMaxExp;
			level = currentLevel;
			lastUpdateTime = currentUpdateTime;
		}
	}

	// This function will call UpdateCurrentStats if time elapsed from currentUpdateTime to now is more than 10ms
	private void TryUpdateCurrentStats() {
		// The 10 ms throttle lets several getters read in the same moment (Level, Exp, Hunger)
		// share one computation.
		if (ServerTimeCache.UtcNow.Subtract(currentUpdateTime).TotalMilliseconds > 10d) {
			UpdateCurrentStats();
		}
	}

	// This function updates current status of monster
	public void UpdateCurrentStats() {
		if (isActive) {
			// Update current time
			currentUpdateTime = ServerTimeCache.UtcNow;

			// Calculate difference between last updated time and current time
			float diffSecond = (float)(currentUpdateTime - lastUpdateTime).TotalSeconds;
			// Time is measured from lastUpdateTime, the baseline, not from the previous
			// currentUpdateTime, so repeated calls never double count.
			float diffHunger = diffSecond / GameConfig.instance.hungerDegenTime;

			// Update hunger
			if (diffHunger > hunger) {
				// Exp only accrues while hunger lasts. With hungerDegenTime 60 and hunger 2, after
				// 300 s diffHunger is 5, so diffSecond is cut to 120 and exp grows for 120 s only.
				diffSecond = hunger * GameConfig.instance.hungerDegenTime;
				currentHunger = 0f;
			} else {
				currentHunger = hunger - diffHunger;
			}

			//Update level
			currentLevel = level;
			currentMaxExp = LevelManager.GetMonsterMaxExp(currentLevel);
			currentExp = exp + diffSecond * GameConfig.instance.expPerSecond;
			
			// Surplus exp carries into the next level. At LevelLimit exp is clamped to exactly
			// maxExp, which is the state CanEvolve looks for.
			while (currentExp >= currentMaxExp)
			{
				if (currentLevel < this.LevelLimit)
				{
					currentLevel++;
					currentExp -= currentMaxExp;
					currentMaxExp = LevelManager.GetMonsterMaxExp(currentLevel);
				}
				else
				{
					currentExp = currentMaxExp;
					break;
				}
			}
		}
	}

	#region Game functions
	// Hunger value should be positive for feeding
	public void IncreaseHunger(int value) {
		// Folding elapsed time first ensures the food is added to hunger as it is now, not to the
		// stale baseline.
		UpdateStats();
		// When hunger is already at or above MaxHunger nothing is added. Otherwise the total is
		// capped at MaxHunger.
		if (hunger < this.MaxHunger)
		{
			hunger += value;
			if (hunger > this.MaxHunger)
			{
				hunger = this.MaxHunger;
			}
		}
		// currentHunger is synced because a getter within the 10 ms window would otherwise return
		// the pre-feeding value.
		this.currentHunger = hunger;
	}

	public void IncreaseExp(int value) {
		UpdateStats();
		// For new level calculation no need to consider passed time
		exp += value;
		// Same carry-over and clamp as UpdateCurrentStats, applied directly to the baseline.
		while (exp >= maxExp)
		{
			if (level < this.LevelLimit)
			{
				level++;
				exp -= maxExp;
				maxExp = LevelManager.GetMonsterMaxExp(level);
			}
			else
			{
				exp = maxExp;
				break;
			}
		}
		this.currentExp = exp;
		this.currentMaxExp = maxExp;
		this.currentLevel = level;
	}

	public bool CanEvolve()
	{
		TryUpdateCurrentStats();
		// True only when the monster sits at its level limit with a full exp bar.
		if (this.currentExp >= this.currentMaxExp && this.currentLevel >= this.LevelLimit)
		{
			return true;
		}
		return false;
	}
	
	public bool IsEvolveMax()
	{
		return monsterType.evolveIdList.Length == 0;
	}
	#endregion

	#region Public member properties
	public String MonsterId
	{
		get {
			return monsterId;
		}
	}
	
	public String TypeId
	{
		get {
			return monsterType.typeId;
		}
	}
	
	public int BaseId
	{
		get {
			return monsterType.baseId;
		}
	}
	
	public int Tier
	{
		get {
			return monsterType.tier;
		}
	}
	
	public Element ElementType
	{
		get { 
			return monsterType.element;
		}
	}
	
	public string MonsterPath
	{
		get {
			return monsterType.monsterPath;
		}
	}
	
	public int MaxHunger
	{
		get {
			return monsterType.hunger;
		}
	}
	
	public int Hp
	{
		get
		{
			// Stats scale linearly with levels above the type's starting level. With hp 100,
			// hpPotential 5, startingLevel 1 and level 4, the result is 100 + 5 × 3 = 115.
			return (int)(monsterType.hp + monsterType.hpPotential * (this.Level - monsterType.startingLevel));
		}
	}
	
	public float Attack
	{
		get
		{
			return monsterType.attack + monsterType.attackPotential * (this.Level - monsterType.startingLevel);
		}
	}
	
	public float Defense
	{
		get
		{
			return monsterType.defense + monsterType.defensePotential * (this.Level - monsterType.startingLevel);
		}
	}

	public int BonusHp
	{
		get {
			float value = 0;
			if (artifact != null)
			{
				value += artifact.hpValue;
				// A bonus is the flat value plus a percentage of the level-scaled base. With Hp
				// 200, hpValue 10 and hpPercent 0.1, the bonus is 30.
				value += Hp * artifact.hpPercent;
			}
			return (int)value;
		}
	}

	public float BonusAttack
	{
		get {
			float value = 0;
			if (artifact != null)
			{
				value += artifact.atkValue;
				value += Attack * artifact.atkPercent;
			}
			return value;
		}
	}

	public float BonusDefense
	{
		get {
			float value = 0;
			if (artifact != null)
			{
				value += artifact.defValue;
				value += Defense * artifact.defPercent;
			}
			return value;
		}
	}
	
	public int LevelLimit
	{
		get {
			return monsterType.levelLimit;
		}
	}
	
	public string Description
	{
		get {
			return monsterType.description;
		}
	}

	public int Level
	{
		get {
			TryUpdateCurrentStats();
			return currentLevel;
		}
	}

	public float Exp
	{
		get {
			TryUpdateCurrentStats();
			return currentExp;
		}
	}

	public int MaxExp
	{
		get {
			TryUpdateCurrentStats();
			return currentMaxExp;
		}
	}

	public float Hunger
	{
		get {
			TryUpdateCurrentStats();
			return currentHunger;
		}
	}

	public Skill MonsterSkill
	{
		get {
			return skill;
		}
	}

	public DateTime LastUpdateTime
	{
		get {
			return lastUpdateTime;
		}

		set {
			lastUpdateTime = value;
		}
	}

	public String MonsterName
	{
		get {
			return monName;
		}
	}
	
	public int UseCount
	{
		get {
			return useCount;
		}
		
		set{
			useCount = value;
		}
	}
	
	public bool IsActive
	{
		get {
			return isActive;
		}

		set {
			// Deactivating folds in progress up to now. Activating restarts the clock so time
			// spent inactive earns nothing and costs no hunger.
			if (isActive && !value)
			{
				UpdateStats();
			}
			else if (!isActive && value)
			{
				lastUpdateTime = ServerTimeCache.UtcNow;
				currentUpdateTime = lastUpdateTime;
			}
			isActive = value;
		}
	}

	public Artifact ArtifactEquipped
	{
		get {
			return artifact;
		}

		set {
			artifact = value;
		}
	}

	public DateTime CreationTime
	{
		get {
			return creationTime;
		}

		set {
			creationTime = value;
		}
	}

	#endregion
}
