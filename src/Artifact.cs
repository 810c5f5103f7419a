/// <summary>
/// An item a monster can equip; each stat gets a flat value plus a percentage of the monster's own.
/// </summary>
public class Artifact : ItemType
{
	public float hpValue;
	public float hpPercent;
	public float atkValue;
	public float atkPercent;
	public float defValue;
	public float defPercent;
}
