/*
 * Configures one starting monster. MonsterFactory turns it into a Monster with a fresh id.
 */
using System;

[Serializable]
public class PredefinedMonster {
	public String typeId;
	public int level;
	public float exp;
	public float hunger;
	public int useCount;
	public string artifactId;
}
