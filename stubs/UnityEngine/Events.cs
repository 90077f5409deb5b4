// Stand-in for the Unity engine's events (UnityEngine.Events): UnityAction delegates and UnityEvent, whose
// listeners added in code are really called. (Listeners set in the editor do not exist here.)
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	/// <summary>Instantiate gives a copy a fresh event (code-added listeners are not copied, as in Unity).</summary>
	[Serializable]
	public abstract class UnityEventBase
	{
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		private readonly List<UnityAction> m_Listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			m_Listeners.Add(call);
		}

		/// <summary>Calls a copy of the list, so a listener may add listeners.</summary>
		public void Invoke()
		{
			foreach (UnityAction call in m_Listeners.ToArray())
			{
				call();
			}
		}
	}
}
