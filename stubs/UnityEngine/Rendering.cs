// Stand-in for the Unity engine (UnityEngine): renderers, materials, textures and shaders. Nothing is drawn;
// the values the game sets are kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		internal Shader() { }
	}

	public class Texture : Object
	{
		internal Texture() { }
	}

	public class Texture2D : Texture
	{
		internal Texture2D() { }
	}

	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		internal Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			CopyFrom(source);
		}

		void CopyFrom(Material source)
		{
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
		}

		internal override void OnCloned() { CopyFrom(this); }

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return m_Textures.TryGetValue(propertyName, out t) ? t : null; }
		/// <summary>
		/// Offset and scale are dropped in this stub, whereas Unity stores them for that texture
		/// property of the material.
		/// </summary>
		public void SetTextureOffset(string propertyName, Vector2 offset) { }
		public void SetTextureScale(string propertyName, Vector2 scale) { }
	}

	public class Renderer : Component
	{
		Material m_SharedMaterial;
		bool m_OwnsMaterial;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return m_SharedMaterial; }
			set { m_SharedMaterial = value; m_OwnsMaterial = false; }
		}

		// This renderer's own material: made on first use (a copy of the shared one, or blank).
		public Material material
		{
			get
			{
				if (!m_OwnsMaterial || m_SharedMaterial == null)
				{
					m_SharedMaterial = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material();
					m_OwnsMaterial = true;
				}
				return m_SharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			// Only one material is returned here, whereas Unity returns one for each material slot
			// of the renderer.
			get { return new[] { material }; }
			set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
		}

		internal override void OnCloned() { m_OwnsMaterial = false; }
	}

	public class LineRenderer : Renderer
	{
		/// <summary>
		/// The position is ignored in this stub, whereas Unity moves that vertex of the line.
		/// </summary>
		public void SetPosition(int index, Vector3 position) { }
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture { get; set; }
		public Rect pixelInset { get; set; }
		public Color color { get; set; } = Color.gray;
	}
}
