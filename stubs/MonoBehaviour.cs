// Stand-in for UnityEngine.MonoBehaviour (the Unity engine): a script component that receives messages by
// name (Awake, OnEnable, Start, Update, OnDisable, OnDestroy...), runs coroutines and invokes methods by name.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class MonoBehaviour : Component
	{
		internal bool enabledValue = true;
		internal bool awakeSent;
		internal bool enableSent;
		internal bool startSent;

		/// <summary>A disabled behaviour gets no Update; switching sends OnEnable or OnDisable when its object is active.</summary>
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value)
					return;
				enabledValue = value;
				EngineLoop.Apply(this);
			}
		}

		/// <summary>Runs routine up to its first yield now, then on later frames; an inactive object cannot start one.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.live || !gameObject.activeInHierarchy)
			{
				Debug.LogError("StartCoroutine: '" + name + "' is inactive, so no coroutine can start on it");
				return null;
			}
			var co = new Coroutine { owner = this, routine = routine };
			EngineLoop.coroutines.Add(co);
			EngineLoop.Advance(co);
			return co;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				routine.done = true;
		}

		public void StopAllCoroutines()
		{
			EngineLoop.StopCoroutines(this);
		}

		/// <summary>Calls methodName after time seconds of scaled time.</summary>
		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, 0f);
		}

		/// <summary>Calls methodName after time seconds of scaled time, then every repeatRate seconds.</summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineLoop.invokes.Add(new Invocation { target = this, method = methodName, due = EngineLoop.time + time, rate = repeatRate });
		}

		public void CancelInvoke()
		{
			foreach (Invocation inv in EngineLoop.invokes.Where(i => ReferenceEquals(i.target, this)))
				inv.done = true;
		}

		public void CancelInvoke(string methodName)
		{
			foreach (Invocation inv in EngineLoop.invokes.Where(i => ReferenceEquals(i.target, this) && i.method == methodName))
				inv.done = true;
		}

		public bool IsInvoking(string methodName)
		{
			return EngineLoop.invokes.Any(i => ReferenceEquals(i.target, this) && i.method == methodName && !i.done);
		}
	}
}
