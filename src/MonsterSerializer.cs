/*
 * Converts a monster to and from one line of ten semicolon-separated fields. Serialize's field
 * order must match the indices Deserialize reads.
 */
using UnityEngine;
using System;
using System.Globalization;

public static class MonsterSerializer {
	/// <summary>
	/// The "O" round-trip format keeps full precision and the time zone, so ParseExact can read the
	/// value back.
	/// </summary>
	private const string TIME_FORMAT = "O";
	
	public static string Serialize(Monster monster)
	{
		// Level, Exp and Hunger come from the getters, so these are values recomputed to now.
		// CommitMonster runs UpdateStats first, so the written time matches them.
		return	// time
				monster.LastUpdateTime.ToString(TIME_FORMAT) + ";" +
				// type id
				monster.TypeId + ";" +
				// instance id
				monster.MonsterId + ";" +
				// level
				monster.Level + ";" +
				// exp
				monster.Exp + ";" +
				// hunger
				monster.Hunger + ";" +
				// name
				monster.MonsterName + ";" +
				// useCount
				monster.UseCount + ";" +
				// artifact
				(monster.ArtifactEquipped == null ? string.Empty : monster.ArtifactEquipped.id) + ";" +
				// creation time
				monster.CreationTime.ToString(TIME_FORMAT);
	}
	
	public static MonsterData Deserialize(string data) {
		string[] splitted = data.Split(';');
		
		// Times are converted to UTC, matching the ServerTimeCache.UtcNow values that Monster
		// measures against.
		DateTime time = DateTime.ParseExact(splitted[0], TIME_FORMAT, CultureInfo.InvariantCulture).ToUniversalTime();
		string typeId = splitted[1];
		string instanceId = splitted[2];
		int level = int.Parse(splitted[3]);
		float exp = float.Parse(splitted[4]);
		float hunger = float.Parse(splitted[5]);
		string name = splitted[6];
		int useCount = int.Parse(splitted[7]);
		string artifactId = splitted[8];
		DateTime creationTime = DateTime.ParseExact(splitted[9], TIME_FORMAT, CultureInfo.InvariantCulture).ToUniversalTime();

		return new MonsterData(time, typeId, instanceId, level, exp, hunger, name, useCount, artifactId, creationTime);
	}
}
