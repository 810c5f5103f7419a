/*
 * Holds one map's dungeon node list and a lock flag, and has no behaviour of its own.
 */
using UnityEngine;

public class DungeonMap : MonoBehaviour 
{
	public DungeonNode[] dungeonList;
	public bool isLock;
}
