/*
 * Carries one monster's saved fields between MonsterSerializer.Deserialize and
 * MonsterFactory.CreateMonster.
 */
using System;

// Structure to transfer data between serialization and deserialization
public struct MonsterData {
	/// <summary>
	/// time is the stats baseline timestamp. level, exp and hunger are valid as of that moment.
	/// </summary>
	public readonly DateTime time;
	public readonly string typeId;
	public readonly string instanceId;
	public readonly int level;
	public readonly float exp;
	public readonly float hunger;
	public readonly string name;
	public readonly int useCount;
	/// <summary>
	/// Holds the equipped artifact's id as written by Serialize, which writes an empty field when
	/// none is equipped.
	/// </summary>
	public readonly string artifactId;

	public readonly DateTime creationTime;

	public MonsterData(DateTime time, string typeId, string instanceId, int level, float exp, float hunger, string name, int useCount, string artifactId, DateTime creationTime) {
		this.time = time;
		this.typeId = typeId;
		this.instanceId = instanceId;
		this.level = level;
		this.exp = exp;
		this.hunger = hunger;
		this.name = name;
		this.useCount = useCount;
		this.artifactId = artifactId;
		this.creationTime = creationTime;
	}
}
