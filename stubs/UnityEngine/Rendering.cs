// Stand-in for the Unity engine (UnityEngine): plain renderers, materials, textures, lights, text meshes and cameras that keep what is set.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Sprite : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		internal Renderer owner;

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
		}

		public Texture mainTexture { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string property, Color value) { colors[property] = value; }

		public Color GetColor(string property)
		{
			Color c;
			return colors.TryGetValue(property, out c) ? c : Color.white;
		}
	}

	public class Renderer : Component
	{
		Material mat;

		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }

		// As in Unity, reading material gives this renderer its own copy of a material it shares.
		public Material material
		{
			get
			{
				if (mat == null || mat.owner != this)
				{
					mat = mat == null ? new Material() : new Material(mat);
					mat.owner = this;
				}
				return mat;
			}
			set { mat = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public class Light : Behaviour { }

	public class Camera : Behaviour
	{
		/// <summary>
		/// Falls back to the first enabled camera found when none is tagged MainCamera; Unity
		/// returns null in that case.
		/// </summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject root in EngineHost.Roots)
				{
					Camera c = Search(root.transform, ref first);
					if (c != null) return c;
				}
				return first;
			}
		}

		static Camera Search(Transform t, ref Camera first)
		{
			if (t == null || !t.gameObject.activeSelf) return null;
			foreach (Camera c in t.gameObject.GetComponents<Camera>())
			{
				if (c == null || !c.enabled) continue;
				if (t.gameObject.tag == "MainCamera") return c;
				if (first == null) first = c;
			}
			foreach (Transform child in t)
			{
				Camera c = Search(child, ref first);
				if (c != null) return c;
			}
			return null;
		}

		// Screen pixels map 1:1 onto the camera plane around the camera's position.
		public Ray ScreenPointToRay(Vector3 p)
		{
			// The pixel offset goes along world X and Y, not the camera's own axes, and no field
			// of view or orthographic size is used as in Unity.
			Vector3 o = transform.position + new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, 0f);
			return new Ray(o, transform.forward);
		}
	}

	public static class Gizmos
	{
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
