/*
 * Keeps the player's monster roster and the three active party slots in a single shared instance.
 * Each change is written through PlayerPrefsManager at once. Loading restores the roster and
 * active ids, or seeds the initial party on a first run. Slot changes toggle each monster's
 * IsActive flag, so only party monsters age with time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class MonsterManager
{
	public static readonly MonsterManager Instance = new MonsterManager();
	public const int ACTIVE_MONSTER_COUNT = 3;

	private List<Monster> monsterList;
	private Monster[] activeMonsters;
	
	private MonsterManager()
	{
		MonsterManagerRefresh();
	}

	public void MonsterManagerRefresh()
	{
		activeMonsters = new Monster[ACTIVE_MONSTER_COUNT];
		monsterList = PlayerPrefsManager.GetMonsterList();
		
		// An empty saved roster is treated as a first run. GameConfig must supply at least
		// ACTIVE_MONSTER_COUNT initial monsters.
		if (monsterList.Count == 0) {
			PlayerPrefsManager.GetFirstPlayTime();
			PredefinedMonster[] initialMons = GameConfig.instance.initialMonsterDataList;
			for (int i = 0; i < ACTIVE_MONSTER_COUNT; i++)
			{
				Monster monster = AddMonster(initialMons[i]);
				monster.InitMon(true);
				activeMonsters[i] = monster;
			}
			this.CommitActiveMonsters();
		} else {
			// Expects three saved active ids; an empty slot's id matches no monster and stays empty.
			string[] activeMonIds = PlayerPrefsManager.GetActiveMonsterIds();
			for (int i = 0; i < MonsterManager.ACTIVE_MONSTER_COUNT; i++) {
				Monster monster = monsterList.Find (x => x.MonsterId == activeMonIds [i]);
				if (monster != null)
					monster.InitMon(true);
				activeMonsters[i] = monster;
			}
		}
	}
	
	public Monster AddMonster(string monsterTypeId)
	{
		Monster monster = MonsterFactory.CreateMonster(monsterTypeId);
		monsterList.Add(monster);
		// The id list is saved before the monster's own record.
		this.CommitMonsterList();
		this.CommitMonster(monster);
		return monster;
	}

	public Monster AddMonster(PredefinedMonster monData) {
		Monster monster = MonsterFactory.CreateMonster(monData);
		monsterList.Add(monster);
		this.CommitMonsterList();
		this.CommitMonster(monster);
		return monster;
	}
	
	public void RemoveMonster(Monster monster)
	{
		if (monsterList.Contains(monster))
		{
			monsterList.Remove(monster);
			this.CommitMonsterList();
			// The monster's record is deleted along with its id, and every active slot holding it
			// is cleared and saved.
			PlayerPrefsManager.RemoveMonster(monster.MonsterId);
			// If the removed monster is part of the active monsters, remove it
			for (int i = 0; i < ACTIVE_MONSTER_COUNT; i++)
			{
				if (monster == activeMonsters[i])
				{
					activeMonsters[i] = null;
					this.CommitActiveMonsters();
				}
			}
		}
	}
	
	public List<Monster> GetMonsterList()
	{
		// Returns a copy, so callers can reorder or filter it without touching the roster.
		// GetActiveMonsters, by contrast, returns the live array.
		return new List<Monster>(monsterList);
	}
	
	public void CommitMonster(Monster monster)
	{
		if (monsterList.Contains(monster))
		{
			// Elapsed time is folded into the baseline first, so the saved time, level, exp and
			// hunger agree.
			monster.UpdateStats();
			PlayerPrefsManager.SetMonster(monster);
		}
	}
	
	public Monster[] GetActiveMonsters()
	{
		return activeMonsters;
	}
	
	public void SetActiveMonster(Monster monster, int position)
	{
		if (position < 0 || position >= ACTIVE_MONSTER_COUNT) return;
		Monster prevMon = activeMonsters[position];
		if (monster != prevMon) {
			// The new monster is activated before its first commit.
			monster.IsActive = true;
			CommitMonster(monster);
			activeMonsters[position] = monster;
			CommitActiveMonsters();

			if (prevMon != null) {
				// The replaced monster stays active only if it still occupies another slot.
				prevMon.IsActive = activeMonsters.Contains(prevMon);
				CommitMonster(prevMon);
			}
		}
	}
	
	public Monster GetFavouriteMonster()
	{
		Monster ret = null;
	
		// Candidates are ranked by use count, then by level. Only those tied with the top entry
		// remain. This expects at least one monster in the roster.
		List<Monster> candidates = monsterList.OrderByDescending(x => x.UseCount).ThenByDescending(x => x.Level).ToList();
		int topUseCount = candidates[0].UseCount;
		int topLevel = candidates[0].Level;
		candidates = candidates.Where(x => (x.UseCount == topUseCount && x.Level == topLevel)).ToList();

		for (int i = 0; i < ACTIVE_MONSTER_COUNT; i++)
		{
			// Among tied candidates, the earliest active slot wins. Otherwise the first ranked
			// candidate is returned.
			if (candidates.Contains(activeMonsters[i]))
			{
				ret = activeMonsters[i];
				break;
			}
		}
		
		if (ret == null)
		{
			ret = candidates[0];
		}

		return ret;
	}

	public void InvalidateActiveMonsters()
	{
		foreach(var monster in this.activeMonsters)
		{
			// Recomputes immediately, bypassing the 10 ms throttle in the getters.
			if (monster != null)
				monster.UpdateCurrentStats();
		}
	}

	private void CommitActiveMonsters()
	{
		PlayerPrefsManager.SetActiveMonsters(activeMonsters);
	}
	
	private void CommitMonsterList()
	{
		PlayerPrefsManager.SetMonsterList(monsterList);
	}
}
