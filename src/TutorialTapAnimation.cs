/*
 * Pulses the object's scale between 0.9 and 1.3 with no end, growing first from whatever scale it
 * has.
 */
using UnityEngine;

public class TutorialTapAnimation : MonoBehaviour {

	private Vector3 oriSize = new Vector3(0.9f, 0.9f,0.9f);
	private Vector3 enlargeSize = new Vector3(1.3f, 1.3f, 1.3f);
	private float time = 0.5f;

	void Awake () 
	{
		ScaleBig ();
	}

	private void ScaleBig() 
	{
		// Each half takes 0.5 s, so a full pulse takes 1 s. Ignoring time scale keeps the pulse
		// running when the time scale is zero.
		LeanTween.scale (this.gameObject, 
			enlargeSize, time).setOnComplete(ScaleSmall).setEase(LeanTweenType.easeInOutQuad).setIgnoreTimeScale(true);
	}

	private void ScaleSmall() 
	{
		LeanTween.scale (this.gameObject, 
			oriSize, time).setOnComplete(ScaleBig).setEase(LeanTweenType.easeInOutCubic).setIgnoreTimeScale(true);
	}
}
