using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's message box: a message with OK, or a question with Yes and No. Each button closes
/// the dialog, then calls its action.
/// </summary>
public class MessageDialog : MonoBehaviour
{
	public Text txtMessage;
	public Button btnOk;
	public Button btnYes;
	public Button btnNo;

	public static void ShowMessage(string message, Action onOk, string title)
	{
		MessageDialog dialog = Open(message, title, false);
		dialog.Wire(dialog.btnOk, onOk);
	}

	public static void ShowOption(string message, Action onYes, Action onNo, string title)
	{
		MessageDialog dialog = Open(message, title, true);
		dialog.Wire(dialog.btnYes, onYes);
		dialog.Wire(dialog.btnNo, onNo);
	}

	private static MessageDialog Open(string message, string title, bool isOption)
	{
		MessageDialog dialog = FindObjectOfType<MessageDialog>(true);
		dialog.txtMessage.text = title == null ? message : title + "\n" + message;
		dialog.btnOk.gameObject.SetActive(!isOption);
		dialog.btnYes.gameObject.SetActive(isOption);
		dialog.btnNo.gameObject.SetActive(isOption);
		dialog.gameObject.SetActive(true);
		return dialog;
	}

	private void Wire(Button button, Action action)
	{
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(() =>
		{
			gameObject.SetActive(false);
			if (action != null)
			{
				action();
			}
		});
	}
}
