/// <summary>
/// A direction, either horizontal or vertical.
/// </summary>
public enum Orientation
{
	Horizontal,
	Vertical
}
