/*
 * Turns a value from 0 to 1 into a needle angle on a gauge and briefly swaps in a hit graphic when
 * the value reaches 1. Start shows the normal graphic and puts the needle at the minimum angle.
 */
using UnityEngine;

public class AttackTimer : MonoBehaviour {

	public GameObject goNormal;
	public GameObject goHit;

	public Transform trnNeedle;

	private float minAngle = 65; 
	private float maxAngle = -65;

	void Start()
	{
		ShowNormal ();
		trnNeedle.localEulerAngles = new Vector3 (0, 0, minAngle);
	}

	public void SetValue(float value) 
	{
		if (value >= 0f && value <= 1f) 
		{
			// The angle moves in a straight line from 65 to -65 degrees. For example, 0.5 gives 65
			// + 0.5 * -130 = 0. Values outside 0 to 1 leave the needle where it is.
			float angleRange = maxAngle - minAngle;
			float tempAngle = minAngle + (value * angleRange);
			trnNeedle.localEulerAngles = new Vector3 (0, 0, tempAngle);

			//only trigger hit at 1
			if (value >= 1f) 
			{
				PlayHit ();
			}
		}
	}

	private void PlayHit()
	{
		ShowHit ();
		// Cancelling first means a repeated hit restarts the 0.2 second hit display, so an earlier
		// timer cannot cut it short.
		CancelInvoke ("ShowNormal");
		Invoke ("ShowNormal", 0.2f);
	}

	private void ShowNormal()
	{
		goNormal.SetActive (true);
		goHit.SetActive (false);
	}

	private void ShowHit()
	{
		goNormal.SetActive (false);
		goHit.SetActive (true);
	}


}
