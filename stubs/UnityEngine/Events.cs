// Stand-in for the Unity engine: UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		// A copy for Instantiate: the same listeners in a list of its own.
		internal abstract UnityEventBase Copy();
	}

	public abstract class UnityEventBase<T> : UnityEventBase where T : Delegate
	{
		internal List<T> calls = new List<T>();

		public void AddListener(T call) => calls.Add(call);
		public void RemoveAllListeners() => calls.Clear();

		internal override UnityEventBase Copy()
		{
			var e = (UnityEventBase<T>)MemberwiseClone();
			e.calls = new List<T>(calls);
			return e;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase<UnityAction>
	{
		public void Invoke() { foreach (var c in calls.ToArray()) c(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
	{
		public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
	}
}
