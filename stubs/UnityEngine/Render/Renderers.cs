// Stand-in for UnityEngine.Renderer, MeshRenderer, MeshFilter, Mesh, LightmapSettings and LightmapData (Unity is not available here): plain holders.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private Material[] m_Materials = new Material[0];
		private bool instanced;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		[field: SerializeField] public int sortingOrder { get; set; }
		[field: SerializeField] public int lightmapIndex { get; set; } = -1;
		[field: SerializeField] public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// Like Unity, the first use of material/materials gives this renderer its own copies.
		public Material material
		{
			get { Instance(); return sharedMaterial; }
			set { instanced = true; sharedMaterial = value; }
		}

		public Material[] materials
		{
			get { Instance(); return sharedMaterials; }
			set { instanced = true; sharedMaterials = value; }
		}

		/// <summary>
		/// The copies keep the source's name, whereas Unity adds " (Instance)" to the name of each
		/// copy.
		/// </summary>
		private void Instance()
		{
			if (instanced) return;
			instanced = true;
			for (int i = 0; i < m_Materials.Length; i++)
				if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]);
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		[field: SerializeField] public Mesh sharedMesh { get; set; }
		private bool instanced;

		// Like Unity, the first use of mesh gives this filter its own copy.
		public Mesh mesh
		{
			get
			{
				if (!instanced)
				{
					instanced = true;
					sharedMesh = sharedMesh == null ? new Mesh() : new Mesh(sharedMesh);
				}
				return sharedMesh;
			}
			set { instanced = true; sharedMesh = value; }
		}
	}

	public class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private Vector2[] m_Uv = new Vector2[0];
		private int[] m_Triangles = new int[0];

		public Mesh() { }

		internal Mesh(Mesh source)
		{
			name = source.name;
			m_Vertices = source.vertices;
			m_Uv = source.uv;
			m_Triangles = source.triangles;
		}

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = value == null ? new int[0] : (int[])value.Clone(); } }

		/// <summary>
		/// Does nothing, because this mesh keeps no bounds; Unity recomputes them from the
		/// vertices.
		/// </summary>
		public void RecalculateBounds() { }
	}

	public static class LightmapSettings
	{
		private static LightmapData[] s_Lightmaps = new LightmapData[0];

		public static LightmapData[] lightmaps
		{
			get { return s_Lightmaps; }
			set { s_Lightmaps = value ?? new LightmapData[0]; }
		}
	}

	[Serializable]
	public class LightmapData
	{
		public Texture2D lightmapColor { get; set; }
	}
}
