/*
 * Builds Monster instances from MonsterType assets loaded once from Resources. It handles three
 * sources: a bare type id for a new monster, saved MonsterData for a restored monster, and a
 * configured PredefinedMonster. It also answers type lookups for evolution targets and tier-0
 * types.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public static class MonsterFactory {
	private static readonly MonsterType[] monsterTypeList;

	static MonsterFactory()
	{
		// The static constructor runs on first use, so every lookup searches this one array.
		monsterTypeList = Resources.LoadAll<MonsterType>("Data/MonsterData");
	}
		
	public static Monster CreateMonster(string typeId) {
		// The same timestamp serves as both the stats baseline and the creation time.
		DateTime time = ServerTimeCache.UtcNow;
		MonsterType monsterType = GetMonsterType(typeId);
			
		string monsterId = GetNextMonsterId();
		Skill skill = SkillManager.GetSkill(monsterType.skillId);
		// A new monster starts at the type's starting level with zero exp, full hunger, no uses
		// and no artifact.
		Monster monster = new Monster(monsterId,
		                              monsterType,
		                              skill,
		                              monsterType.startingLevel,
		                              0f,
		                              monsterType.hunger,
		                              time,
		                              monsterType.monName,
		                              0,
		                              null,
									  time);
		return monster;
	}
	
	public static Monster CreateMonster(MonsterData monData) {
		MonsterType monsterType = GetMonsterType(monData.typeId);
		Skill skill = SkillManager.GetSkill(monsterType.skillId);
		
		// A restored monster keeps its saved id, baseline time and creation time, so elapsed time
		// since saving is counted on the next read.
		Monster monster = new Monster(monData.instanceId,
		                              monsterType,
		                              skill,
		                              monData.level,
		                              monData.exp,
		                              monData.hunger,
		                              monData.time,
		                              monData.name,
		                              monData.useCount,
		                              ItemDatabase.GetItemType(monData.artifactId) as Artifact,
									  monData.creationTime);
		return monster;
	}

	public static Monster CreateMonster(PredefinedMonster monData) {
		DateTime time = ServerTimeCache.UtcNow;
		MonsterType monsterType = GetMonsterType(monData.typeId);
		Skill skill = SkillManager.GetSkill(monsterType.skillId);

		// A predefined monster gets a fresh id, the type's default name, and the current time as
		// baseline.
		Monster monster = new Monster(GetNextMonsterId(),
									  monsterType,
									  skill,
									  monData.level,
									  monData.exp,
									  monData.hunger,
									  time,
									  monsterType.monName,
		                              monData.useCount,
		                              ItemDatabase.GetItemType(monData.artifactId) as Artifact,
									  time);
		return monster;
	}

	public static List<MonsterType> GetEvolveMonsterList(string typeId)
	{
		MonsterType monsterType = GetMonsterType(typeId);
		List<MonsterType> monsterTypeList = new List<MonsterType>();
		foreach(var evolveId in monsterType.evolveIdList)
		{
			// The list follows evolveIdList order. Ids with no matching type add null entries.
			monsterTypeList.Add(GetMonsterType(evolveId));
		}
		return monsterTypeList;
	}

	public static MonsterType[] GetTier0List()
	{
		return Array.FindAll<MonsterType>(monsterTypeList, x => x.tier == 0);
	}
	
	private static MonsterType GetMonsterType(string typeId)
	{
		// Array.Find returns null when no type has this id.
		return Array.Find<MonsterType>(monsterTypeList, x => x.typeId == typeId);
	}
	
	private static string GetNextMonsterId()
	{
		int monNum = PlayerPrefsManager.GetNextMonNum();
		// The number is padded to at least five digits, so 42 becomes "mi00042".
		return "mi" + monNum.ToString("00000");
	}
}
