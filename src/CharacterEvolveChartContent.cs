/*
 * Each time the object is enabled, sets the left offset to 0 and the right offset to the width
 * read from sizeDelta. The vertical offsets stay as they are.
 */
using UnityEngine;

public class CharacterEvolveChartContent : MonoBehaviour 
{
	private void OnEnable()
	{
		RectTransform tempRT = GetComponent<RectTransform> ();

		Vector2 tempLeftOffset = tempRT.offsetMin;
		Vector2 tempRightOffset = tempRT.offsetMax;

		//center horizontal alignment
		tempLeftOffset.x = 0.0f;
		tempRightOffset.x = tempRT.sizeDelta.x;
		tempRT.offsetMin = tempLeftOffset;
		tempRT.offsetMax = tempRightOffset;
	}
}
