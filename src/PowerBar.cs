using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The skill power bar: 100 power is a full bar, and the icon shows the current monster's element.
/// </summary>
public class PowerBar : MonoBehaviour
{
	public Image imgFill;
	public Image imgElement;
	public GameObject goReady;

	/// <summary>
	/// charges is how many skill uses the power holds (one for a full bar); ready shows the bar as
	/// tappable.
	/// </summary>
	public void SetBar(float power, Sprite elementIcon, int charges, bool ready)
	{
		imgFill.fillAmount = Mathf.Clamp01(power / 100f);
		imgElement.sprite = elementIcon;
		goReady.SetActive(ready && charges > 0);
	}
}
