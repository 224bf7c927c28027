// Stand-in for Unity's UI (UnityEngine.UI) and TextMeshPro (TMPro): components that hold their text
// and colour and draw nothing.
namespace UnityEngine.UI
{
	public class Graphic : Component
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic { }
}

namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.UI.Graphic
	{
		public string text = "";
	}
}
