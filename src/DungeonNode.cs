using UnityEngine;

/// <summary>
/// One stage on a dungeon map, placed in the scene.
/// </summary>
public class DungeonNode : MonoBehaviour
{
}
