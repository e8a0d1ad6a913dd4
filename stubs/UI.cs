// Stand-in for UnityEngine.UI (Unity UI): Text, Image, Button, Toggle, Slider, InputField and Outline hold the values the scripts set and read; nothing is drawn and no input is read from them (the player sets them).
namespace UnityEngine.UI
{
	/// <summary>Holds the text and its colour.</summary>
	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
		public Color color = new Color(0f, 0f, 0f, 1f);

		/// <summary>The RectTransform of the text's object.</summary>
		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
	}

	/// <summary>Holds the sprite, tint and fill.</summary>
	public class Image : MonoBehaviour
	{
		public enum Type
		{
			Simple,
			Filled
		}

		public Sprite sprite;
		public Color color = Color.white;
		public Type type = Type.Simple;
		/// <summary>How much of a Filled image shows, 0..1.</summary>
		public float fillAmount = 1f;
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;

		Image targetImage;

		/// <summary>The button's picture: the one set, else the Image on the button's own object.</summary>
		public Image image
		{
			get
			{
				if (targetImage == null)
				{
					targetImage = GetComponent<Image>();
				}
				return targetImage;
			}
			set { targetImage = value; }
		}
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}

	/// <summary>Holds the value as set; the scripts' sliders run 0..100, so it is not clamped.</summary>
	public class Slider : MonoBehaviour
	{
		public float value;
	}

	public class InputField : MonoBehaviour
	{
		public enum ContentType
		{
			Standard,
			IntegerNumber,
			DecimalNumber
		}

		public string text = string.Empty;
		/// <summary>What may be typed; kept only, the text is not checked against it.</summary>
		public ContentType contentType = ContentType.Standard;
	}

	/// <summary>An outline effect around a Text; holds its colour.</summary>
	public class Outline : MonoBehaviour
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
	}
}
