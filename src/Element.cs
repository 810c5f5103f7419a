/// <summary>
/// Four elements, drawn by gachapon and matched to choose evolved forms.
/// </summary>
public enum Element
{
	Fire,
	Air,
	Earth,
	Water
}
