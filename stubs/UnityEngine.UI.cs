// Stand-in for Unity's UI components: only what src/ calls. Nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class RawImage : Component
	{
		public Texture2D texture;
		public Color color = new Color(1, 1, 1, 1);
	}
}
