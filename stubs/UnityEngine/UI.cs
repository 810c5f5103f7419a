// Stand-in for the Unity engine: the UI components (state only, nothing is drawn).
using System;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;

		public virtual Color color { get => m_Color; set => m_Color = value; }
		/// <summary>
		/// Unity's Graphic always has a RectTransform, so this is never null there. In this stub it
		/// is null whenever the object's transform is not a RectTransform, and SetNativeSize then
		/// does nothing.
		/// </summary>
		public RectTransform rectTransform => transform as RectTransform;

		// No fade is drawn: the colour's alpha is set at once.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			var c = m_Color;
			c.a = alpha;
			m_Color = c;
		}
	}

	public class Text : Graphic
	{
		[SerializeField] string m_Text = "";
		[SerializeField] int m_FontSize = 14;

		public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
		public int fontSize { get => m_FontSize; set => m_FontSize = value; }
	}

	public class Image : Graphic
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1;

		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }

		public void SetNativeSize()
		{
			if (m_Sprite != null && rectTransform != null) rectTransform.sizeDelta = m_Sprite.rect.size;
		}
	}

	public class Selectable : UIBehaviour
	{
		[SerializeField] bool m_Interactable = true;

		public bool interactable { get => m_Interactable; set => m_Interactable = value; }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

		// Stand-in only: a tap, heard when the button is active, enabled and interactable.
		public void Press()
		{
			if (isActiveAndEnabled && interactable) m_OnClick.Invoke();
		}

		public void OnPointerClick(PointerEventData eventData) => Press();
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleGroup m_Group;
		public ToggleEvent onValueChanged = new ToggleEvent();

		public ToggleGroup group { get => m_Group; set => m_Group = value; }

		// A new value calls onValueChanged; turning one on turns the rest of its group off.
		public bool isOn
		{
			get => m_IsOn;
			set
			{
				if (m_IsOn == value) return;
				bool grouped = m_Group != null && m_Group.isActiveAndEnabled && isActiveAndEnabled;
				if (!value && grouped && !m_Group.allowSwitchOff && !m_Group.Members().Any(t => t != this && t.m_IsOn)) return;
				m_IsOn = value;
				if (value && grouped)
					foreach (var t in m_Group.Members())
						if (t != this) t.isOn = false;
				onValueChanged.Invoke(value);
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && interactable) isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		[SerializeField] bool m_AllowSwitchOff;

		public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

		internal Toggle[] Members() => FindObjectsOfType<Toggle>().Where(t => t.group == this).ToArray();
	}

	public class InputField : Selectable
	{
		[SerializeField] string m_Text = "";

		/// <summary>
		/// Unlike Unity's InputField, setting text here applies no character limit or validation
		/// and raises no value-changed event.
		/// </summary>
		public string text { get => m_Text; set => m_Text = value ?? ""; }
	}
}
