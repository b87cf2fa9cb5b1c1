// Stand-in for the Unity engine: TextMesh, Font, TextAsset, ParticleEmitter and Gizmos (nothing is drawn).
using System.Text;

namespace UnityEngine
{
	public enum TextAlignment { Left = 0, Right = 2 }

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public TextAlignment alignment = TextAlignment.Left;
	}

	public class Font : Object { }

	public class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(byte[] bytes) { data = bytes; }
		// A UTF-8 byte order mark is not part of the text.
		public string text { get { int bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0; return Encoding.UTF8.GetString(data, bom, data.Length - bom); } }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
