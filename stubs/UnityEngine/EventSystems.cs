// Stand-in for the Unity engine: pointer events and the event system's raycast over UI rectangles.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem = null) { }

		public Vector2 position { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem s_Current;

		// The scene's enabled event system, else a stand-in one.
		public static EventSystem current
		{
			get => s_Current != null ? s_Current : s_Current = new EventSystem();
			set => s_Current = value;
		}

		void OnEnable() => s_Current = this;

		// Active objects whose rectangle (centred on the world position, sizeDelta wide) holds the point; the last drawn first.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (var go in EngineHost.objects.ToArray())
				if (go.transform.parent is null) Hit(go, eventData.position, raycastResults);
			raycastResults.Reverse();
		}

		static void Hit(GameObject go, Vector2 point, List<RaycastResult> hits)
		{
			if (go.destroyed || !go.activeSelf) return;
			var t = (RectTransform)go.transform;
			if (new Rect((Vector2)t.position - t.sizeDelta / 2, t.sizeDelta).Contains(point))
				hits.Add(new RaycastResult { gameObject = go });
			foreach (Transform child in t) Hit(child.gameObject, point, hits);
		}
	}
}
