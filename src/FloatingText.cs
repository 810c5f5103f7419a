/*
 * Shows short-lived UI text that drifts upward and can fade out, reusing text objects from a
 * PrefabPool built in Awake, so neither show method may run before this component's Awake. Each
 * show call takes an object from the pool, parents it under this object, fills in its Text, and
 * starts a LeanTween move. The move's completion callback, RemoveTextObject, restores full alpha
 * and returns the object to the pool. The prefab must carry both Text and RectTransform
 * components, because both are fetched without null checks.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour {

    public GameObject textPrefabRef;
    private PrefabPool textObjectPool;

    private void Awake()
    {
        textObjectPool = new PrefabPool("FloatingTextPool", textPrefabRef);
    }

    public void ShowTextAtMousePosition(string text, Color color, bool isFadeOut = false, int fontSize = 30, float time = 0.8f, float floatingHeight = 40)
    {
        GameObject textObj = textObjectPool.GetPrefab();
        textObj.transform.SetParent(transform, false);
        // The world position is set from the mouse's screen-pixel coordinates, and the tween below
        // starts from the anchored position this produces.
        textObj.transform.position = Input.mousePosition;

        Text textRef = textObj.GetComponent<Text>();
        textRef.text = text;
        textRef.color = color;
        textRef.fontSize = fontSize;

        if(isFadeOut)
        {
            // The fade runs alongside the move with the same duration, so the text reaches zero
            // alpha just as the move ends.
            textRef.CrossFadeAlpha(0f, time, false);
        }
        
        var rect = textObj.GetComponent<RectTransform>();
        // The target is fixed once, at call time. An anchored y of 100 with floatingHeight 40 ends
        // at 140 after time seconds, moving fast at first and then slowing under easeOutExpo.
        LeanTween.move(rect, new Vector3(rect.anchoredPosition.x, rect.anchoredPosition.y + floatingHeight, 0)
                    , time).setOnComplete(RemoveTextObject, textObj).setEase(LeanTweenType.easeOutExpo);
    }

    public void ShowText(string text, Vector2 anchoredPosition, Color color, bool isFadeOut = false, int fontSize = 30, float time = 0.8f, float floatingHeight = 40)
    {
        GameObject textObj = textObjectPool.GetPrefab();
        textObj.transform.SetParent(transform, false);

        RectTransform rect = textObj.GetComponent<RectTransform>();
        rect.anchoredPosition = anchoredPosition;

        Text textRef = textObj.GetComponent<Text>();
        textRef.text = text;
        textRef.color = color;
        textRef.fontSize = fontSize;

        if (isFadeOut)
        {
            textRef.CrossFadeAlpha(0f, time, false);
        }

        LeanTween.move(rect, new Vector3(rect.anchoredPosition.x, rect.anchoredPosition.y + floatingHeight, 0)
    , time).setOnComplete(RemoveTextObject, textObj).setEase(LeanTweenType.easeOutExpo);
    }

    void RemoveTextObject(System.Object obj)
    {
        var textObj = obj as GameObject;
        //reset alpha
        textObj.GetComponent<Text>().CrossFadeAlpha(1f, 0f, false);
        // Once alpha is restored, the object can be handed out again and show up visible even if
        // its last use faded it out.
        textObjectPool.ReleasePrefab(textObj);
    }
}
