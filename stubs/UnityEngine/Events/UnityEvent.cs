// Stand-in for Unity's UnityEngine.Events.UnityEvent and UnityEvent<T0>: listeners added in code only.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> calls = new List<Delegate>();

		public void RemoveAllListeners()
		{
			calls.Clear();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			calls.Add(call);
		}

		// Listeners added or removed while invoking take effect on the next Invoke.
		public void Invoke()
		{
			foreach (Delegate d in calls.ToArray())
				((UnityAction)d)();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			calls.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in calls.ToArray())
				((UnityAction<T0>)d)(arg0);
		}
	}
}
