/*
 * Shows a combo caption and count for a given time. Both are hidden at start and again when the
 * timer runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboText : MonoBehaviour 
{
	public GameObject captionText;
	public GameObject countText;

	#region Unity Callback
	void Start()
	{
		Hide ();
	}
	#endregion

	public void Show(int combo, float duration)
	{
		captionText.SetActive (true);
		countText.SetActive (true);
		// A combo of 5 shows "x5". Cancelling any pending Hide makes each new call restart the
		// countdown.
		countText.GetComponent<Text> ().text = "x" + combo;

		CancelInvoke ("Hide");
		Invoke ("Hide", duration);
	}

	private void Hide()
	{
		captionText.SetActive (false);
		countText.SetActive (false);
	}
}
