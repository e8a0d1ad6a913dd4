// Stand-in for UnityEngine.Material (the Unity engine): the colour, draw order and texture offset a renderer would use; nothing is drawn.
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public int renderQueue = 2000;
		public Vector2 mainTextureOffset;

		/// <summary>The renderer this material was copied for, if any.</summary>
		internal Renderer owner;

		public Material()
		{
		}

		/// <summary>A copy of source's values and name.</summary>
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			renderQueue = source.renderQueue;
			mainTextureOffset = source.mainTextureOffset;
		}
	}
}
