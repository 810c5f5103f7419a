using UnityEngine;

/// <summary>
/// The tutorial battle's opponents, from Resources/Data/Config/TutorialConfig.
/// </summary>
public class TutorialConfig : ScriptableObject
{
	public PredefinedMonster[] battleMonsterList;
}
