/*
 * Once, in Start, sets this element's anchored x or y by interpolating between two set positions,
 * using the ratio of fixedSideLength to the nearest parent Canvas's width or height.
 */
using UnityEngine;

public class PositionAdjuster : MonoBehaviour 
{

	public Orientation orientation;
	public float pos_4_3;
	public float pos_16_9;
	public float fixedSideLength;
	
	void Start()
	{

		var refResolution = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
		var curResolutionAspect = 
			orientation == Orientation.Horizontal ? fixedSideLength / refResolution.sizeDelta.x : fixedSideLength / refResolution.sizeDelta.y;

		float ratio_4_3 = 3f / 4f;
		float ratio_16_9 = 9f / 16f;
		// The result is linear in the ratio. A ratio of 0.5625 gives pos_16_9, 0.75 gives pos_4_3,
		// and 0.65625 gives their midpoint; ratios outside that range extrapolate beyond either
		// value.
		float pos = pos_16_9 + (pos_4_3 - pos_16_9) * ((curResolutionAspect - ratio_16_9)/(ratio_4_3 - ratio_16_9));

		var rect = GetComponent<RectTransform>();
		Vector2 anchoredPosition = rect.anchoredPosition;

		if (orientation == Orientation.Horizontal)
			anchoredPosition.x = pos;
		else
			anchoredPosition.y = pos;
		
		rect.anchoredPosition = anchoredPosition;

	}
}
