/*
 * Loads an element's icon from Resources, e.g. Fire from Sprites/Elements/Fire.
 */
using UnityEngine;

public static class ElementHelper
{
	// Icons are at Resources/Sprites/Elements/<Element>.
	public static Sprite GetElementIconSprite(Element element)
	{
		return Resources.Load<Sprite>("Sprites/Elements/" + element);
	}
}
