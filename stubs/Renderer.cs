// Stand-in for UnityEngine.Renderer and UnityEngine.MeshRenderer (the Unity engine): hold the object's material and whether it is shown; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;

		Material assigned;

		/// <summary>
		/// This renderer's own material: reading it first copies the one assigned (a shared asset, or
		/// the template's after Instantiate), so changes never reach other renderers; a plain one is
		/// made when none was assigned.
		/// </summary>
		public Material material
		{
			get
			{
				if (assigned == null)
				{
					assigned = new Material();
					assigned.owner = this;
				}
				else if (!ReferenceEquals(assigned.owner, this))
				{
					assigned = new Material(assigned);
					assigned.owner = this;
				}
				return assigned;
			}
			set { assigned = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
