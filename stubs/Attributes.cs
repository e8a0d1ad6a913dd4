// Stand-in for the UnityEngine attributes Header, HideInInspector and RequireComponent (the Unity engine): markers only; there is no inspector.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	/// <summary>Names a component type the marked class needs beside it on its GameObject.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent)
		{
			requiredType = requiredComponent;
		}

		public Type requiredType { get; private set; }
	}
}
