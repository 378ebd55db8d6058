// Stand-in for Unity: renderers, materials, textures, TextMesh and Camera, with no drawing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		private Material shared = new Material();
		[NonSerialized] private bool instanced;

		public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }

		/// <summary>This renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!instanced) { shared = new Material(shared); instanced = true; }
				return shared;
			}
		}
	}

	public class MeshRenderer : Renderer {}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public Material() {}
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
	}

	public class Texture : Object {}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Camera : Behaviour {}
}
