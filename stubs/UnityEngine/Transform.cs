// Stand-in for the Unity engine: the transform hierarchy (positions add up from parent to child; no rotation or scale is inherited).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;
		[SerializeField] Vector3 m_LocalEulerAngles;
		Transform m_Parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get => m_Parent; set => SetParent(value, true); }

		public Transform root
		{
			get { var t = this; while (t.m_Parent is object) t = t.m_Parent; return t; }
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			var world = position;
			m_Parent?.children.Remove(this);
			m_Parent = p ? p : null;
			m_Parent?.children.Add(this);
			if (worldPositionStays) position = world;
			EngineHost.Sync(gameObject);
		}

		/// <summary>
		/// In Unity, Find also follows a slash-separated path down to deeper descendants. This stub
		/// only matches the name of a direct child.
		/// </summary>
		public Transform Find(string n) => children.Find(c => c.name == n);

		public void SetSiblingIndex(int index)
		{
			if (m_Parent is null) return;
			var list = m_Parent.children;
			list.Remove(this);
			list.Insert(Math.Clamp(index, 0, list.Count), this);
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public Vector3 position
		{
			get => m_Parent is null ? m_LocalPosition : m_Parent.position + m_LocalPosition;
			set => m_LocalPosition = m_Parent is null ? value : value - m_Parent.position;
		}

		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

		// Read back in 0..360, as Unity does.
		public Vector3 localEulerAngles
		{
			get => new Vector3(Mathf.Repeat(m_LocalEulerAngles.x, 360), Mathf.Repeat(m_LocalEulerAngles.y, 360), Mathf.Repeat(m_LocalEulerAngles.z, 360));
			set => m_LocalEulerAngles = value;
		}

		public void Rotate(Vector3 axis, float angle) => localEulerAngles = m_LocalEulerAngles + axis.normalized * angle;
	}

	// Anchors and pivot at the centre: the rect is centred on the position with size sizeDelta.
	public sealed class RectTransform : Transform
	{
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);

		public Vector2 anchoredPosition
		{
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}

		public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
		public Vector2 offsetMin { get => anchoredPosition - sizeDelta / 2; set => SetOffsets(value, offsetMax); }
		public Vector2 offsetMax { get => anchoredPosition + sizeDelta / 2; set => SetOffsets(offsetMin, value); }

		void SetOffsets(Vector2 min, Vector2 max)
		{
			sizeDelta = max - min;
			anchoredPosition = (min + max) / 2;
		}
	}
}
