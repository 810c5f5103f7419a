/*
 * A dialog whose close button plays a sound and calls OnClose when a handler is set. Show sets
 * whether the dialog object is active.
 */
using UnityEngine;

public class GenericDialog : MonoBehaviour 
{
	public System.Action OnClose;

	public void ButtonClick_Close()
	{
		if (OnClose != null) 
		{
			SoundManager.Instance.PlaySideButtonSound ();
			OnClose ();
		}
	}

	public void Show(bool value)
	{
		gameObject.SetActive (value);
	}
}
