using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar from 0 (empty) to 1 (full), drawn as the fill of an Image.
/// </summary>
public class ProgressBar : MonoBehaviour
{
	public Image imgFill;

	public float Value
	{
		get { return imgFill.fillAmount; }
		set { imgFill.fillAmount = value; }
	}
}
