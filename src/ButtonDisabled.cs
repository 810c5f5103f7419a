/*
 * Turns the sibling Button component off or back on, and shows an overlay object while it is
 * disabled if one is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonDisabled : MonoBehaviour 
{
	[SerializeField]
	private GameObject goDisable;

	public void SetDisabled(bool value)
	{
		GetComponent<Button>().enabled = !value;

		if (goDisable != null)
		{
			goDisable.SetActive(value);
		}
	}
}
