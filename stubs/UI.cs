// Stand-in for Unity's UI module (namespace UnityEngine.UI): the values that the scripts read and
// write, with nothing drawn.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Text : Graphic { public string text = ""; }

	public class Image : Graphic
	{
		public float fillAmount = 1;
		public Sprite sprite;
	}

	public class RawImage : Graphic { public Texture texture; }

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public Image image;
	}

	public class Button : Selectable { }

	public class Slider : Selectable { public float value; }
}
