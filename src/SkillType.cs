/// <summary>
/// A skill's kind of effect: dealing damage or healing.
/// </summary>
public enum SkillType
{
	Damage,
	Heal
}
