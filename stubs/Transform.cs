// Stand-in for UnityEngine.Transform (the Unity engine): place, turn and size of an object, its parent and
// children. World values add up the parents' translation and turn and multiply their scale; a parent's turn
// and scale do not move its children.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPositionValue;
		internal Vector3 localEulerValue;
		internal Vector3 localScaleValue = Vector3.one;
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform()
		{
		}

		public Transform parent { get { return parentValue; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>Walks a snapshot of the children, so they may be moved or destroyed meanwhile.</summary>
		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		public void SetAsLastSibling()
		{
			if (!(parentValue is null) && parentValue.children.Remove(this))
				parentValue.children.Add(this);
		}

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			Attach(parent, worldPositionStays);
			EngineLoop.Refresh(gameObject);
		}

		/// <summary>Moves this under parent (last child) without sending anything.</summary>
		internal void Attach(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, parentValue))
				return;
			Vector3 position = this.position, euler = eulerAngles, scale = lossyScale;
			if (!(parentValue is null))
				parentValue.children.Remove(this);
			parentValue = parent;
			if (!(parent is null))
				parent.children.Add(this);
			if (worldPositionStays)
			{
				this.position = position;
				eulerAngles = euler;
				Vector3 p = parent is null ? Vector3.one : parent.lossyScale;
				localScaleValue = new Vector3(p.x == 0f ? scale.x : scale.x / p.x, p.y == 0f ? scale.y : scale.y / p.y, p.z == 0f ? scale.z : scale.z / p.z);
			}
		}

		/// <summary>Takes old's place (values, parent, children): a RectTransform replacing a plain Transform.</summary>
		internal void TakeOver(Transform old)
		{
			localPositionValue = old.localPositionValue;
			localEulerValue = old.localEulerValue;
			localScaleValue = old.localScaleValue;
			parentValue = old.parentValue;
			if (!(parentValue is null))
				parentValue.children[parentValue.children.IndexOf(old)] = this;
			children.AddRange(old.children);
			foreach (Transform child in children)
				child.parentValue = this;
			old.children.Clear();
			old.parentValue = null;
		}

		public Vector3 localPosition
		{
			get { return localPositionValue; }
			set { localPositionValue = value; }
		}

		public Vector3 position
		{
			get { return parentValue is null ? localPositionValue : parentValue.position + localPositionValue; }
			set { localPositionValue = parentValue is null ? value : value - parentValue.position; }
		}

		public Vector3 localEulerAngles
		{
			get { return localEulerValue; }
			set { localEulerValue = Degrees(value); }
		}

		public Vector3 eulerAngles
		{
			get { return parentValue is null ? localEulerValue : Degrees(parentValue.eulerAngles + localEulerValue); }
			set { localEulerValue = Degrees(parentValue is null ? value : value - parentValue.eulerAngles); }
		}

		public Vector3 localScale
		{
			get { return localScaleValue; }
			set { localScaleValue = value; }
		}

		public Vector3 lossyScale
		{
			get
			{
				if (parentValue is null)
					return localScaleValue;
				Vector3 p = parentValue.lossyScale;
				return new Vector3(p.x * localScaleValue.x, p.y * localScaleValue.y, p.z * localScaleValue.z);
			}
		}

		/// <summary>The object's y axis in the world, turned by z, then x, then y.</summary>
		public Vector3 up
		{
			get
			{
				Vector3 e = eulerAngles * (float)(Math.PI / 180.0);
				double sx = Math.Sin(e.x), cx = Math.Cos(e.x), sy = Math.Sin(e.y), cy = Math.Cos(e.y), sz = Math.Sin(e.z), cz = Math.Cos(e.z);
				return new Vector3((float)(-sz * cy + cz * sx * sy), (float)(cz * cx), (float)(sz * sy + cz * sx * cy));
			}
		}

		/// <summary>Moves by the offset (the object's own turn is not applied).</summary>
		public void Translate(float x, float y, float z)
		{
			localPositionValue = localPositionValue + new Vector3(x, y, z);
		}

		static Vector3 Degrees(Vector3 v)
		{
			return new Vector3(Degrees(v.x), Degrees(v.y), Degrees(v.z));
		}

		static float Degrees(float a)
		{
			a %= 360f;
			return a < 0f ? a + 360f : a;
		}
	}
}
