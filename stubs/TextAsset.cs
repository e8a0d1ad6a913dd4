// Stand-in for UnityEngine.TextAsset (the Unity engine): the text of a loaded resource file.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}
}
