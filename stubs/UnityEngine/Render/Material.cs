// Stand-in for UnityEngine.Material (Unity is not available here): keeps the properties set on it, no shader.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		private Dictionary<string, float> floats = new Dictionary<string, float>();
		internal Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			vectors = new Dictionary<string, Vector4>(source.vectors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { colors.TryGetValue(name, out Color c); return c; }
		public void SetVector(string name, Vector4 value) { vectors[name] = value; }
		public Vector4 GetVector(string name) { vectors.TryGetValue(name, out Vector4 v); return v; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { floats.TryGetValue(name, out float f); return f; }
		public void SetTexture(string name, Texture value) { textures[name] = value; }
		public Texture GetTexture(string name) { textures.TryGetValue(name, out Texture t); return t; }
		/// <summary>
		/// True only for properties already set on this material; Unity asks the shader, so there a
		/// declared but never set property also counts.
		/// </summary>
		public bool HasProperty(string name) { return colors.ContainsKey(name) || vectors.ContainsKey(name) || floats.ContainsKey(name) || textures.ContainsKey(name); }
	}
}
