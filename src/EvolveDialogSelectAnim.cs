/*
 * Copies its Toggle's on state into the Animator's IsSelected bool.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Toggle))]
public class EvolveDialogSelectAnim : MonoBehaviour 
{
	private Toggle toggle;
	private Animator animator;

	#region Unity Callback
	void Start () 
	{
		toggle = GetComponent<Toggle> ();
		animator = GetComponent<Animator> ();

		toggle.onValueChanged.AddListener (OnValueChanged_Toggle);
		// onValueChanged fires only when the value changes, so the handler is called once here to
		// match the starting state.
		OnValueChanged_Toggle (toggle.isOn);
	}
	#endregion

	private void OnValueChanged_Toggle(bool value)
	{
		animator.SetBool ("IsSelected", value);
	}
}
