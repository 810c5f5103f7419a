/*
 * Once at start, copies the sizeDelta of the object named Canvas onto this RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class MatchScreenSize : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
        GetComponent<RectTransform>().sizeDelta = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
	}
}
