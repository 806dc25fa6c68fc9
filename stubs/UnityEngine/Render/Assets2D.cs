// Stand-in for UnityEngine.Sprite, Font, FontStyle, TextMesh and Canvas (Unity is not available here): plain holders.
namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class Font : Object
	{
	}

	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	public class TextMesh : Component
	{
		[field: SerializeField] public string text { get; set; } = "";
	}

	public class Canvas : Behaviour
	{
		[field: SerializeField] public bool overrideSorting { get; set; }
		[field: SerializeField] public int sortingOrder { get; set; }
	}
}
