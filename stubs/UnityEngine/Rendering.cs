// Stand-in for Unity: renderers, materials, textures, TextMesh and Camera, with no drawing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int lightmapIndex = -1;
		private Material shared = new Material();
		[NonSerialized] private bool instanced;
		[NonSerialized] internal bool visible;

		/// <summary>Whether the main camera saw it in the last frame.</summary>
		public bool isVisible { get { return visible; } }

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
		public Vector2 mainTextureOffset;
		private Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() {}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color GetColor(string property)
		{
			Color c;
			return colors.TryGetValue(property, out c) ? c : Color.white;
		}

		public void SetColor(string property, Color value) { colors[property] = value; }
	}

	public class Texture : Object {}

	public class Texture2D : Texture {}

	public class TextMesh : Component
	{
		public string text = "";
	}

	/// <summary>A perspective camera with a vertical field of view of 60 degrees, over the whole screen.</summary>
	public class Camera : Behaviour
	{
		const float HalfView = 0.57735f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (!go.prefab && go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent(typeof(Camera)) != null) return (Camera)go.GetComponent(typeof(Camera));
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 local = new Vector3((2 * position.x / Screen.width - 1) * HalfView * aspect, (2 * position.y / Screen.height - 1) * HalfView, 1);
			Vector3 direction = transform.rotation * local;
			direction.Normalize();
			return new Ray { origin = transform.position, direction = direction };
		}

		/// <summary>Whether a point lies in the view, with a margin of a unit around it.</summary>
		internal bool Sees(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float aspect = (float)Screen.width / Screen.height;
			return p.z > 0.3f && p.z < 1000 && Math.Abs(p.x) <= p.z * HalfView * aspect + 1 && Math.Abs(p.y) <= p.z * HalfView + 1;
		}

		/// <summary>The screen point in pixels; z is the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((p.x / p.z / (HalfView * aspect) + 1) * Screen.width / 2, (p.y / p.z / HalfView + 1) * Screen.height / 2, p.z);
		}
	}
}
