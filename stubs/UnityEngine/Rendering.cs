// Stand-in for the Unity engine (see README.md): materials, renderers, cameras, GL, GUI elements,
// sounds and particles keep plain state; nothing is drawn or heard. GL records what the scripts draw
// and the sounds and particles that play are listed for the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Shader shader = new Shader();

		/// <summary>A material from shader source text.</summary>
		public Material(string contents) { }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }

		public Color GetColor(string propertyName)
		{
			return colors.TryGetValue(propertyName, out var c) ? c : Color.white;
		}

		/// <summary>Makes this the material of the GL primitives that follow.</summary>
		public bool SetPass(int pass)
		{
			GL.current = this;
			return true;
		}
	}

	public class Renderer : Component
	{
		Material assigned;

		public bool enabled = true;

		public Material material
		{
			get { return assigned ?? (assigned = new Material("") { name = name }); }
			set { assigned = value; }
		}

		/// <summary>The stand-in never copies a material on read, so this is the one that material gives.</summary>
		public Material sharedMaterial { get { return material; } }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	/// <summary>A perspective camera looking along its own z; the screen is 960 x 600 pixels.</summary>
	public class Camera : Behaviour
	{
		public const float screenWidth = 960, screenHeight = 600;

		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				var g = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault(o => o.camera != null);
				return g == null ? null : g.camera;
			}
		}

		/// <summary>The point under screen pixel (x, y) at distance z in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float w = h * screenWidth / screenHeight;
			var local = new Vector3((position.x / screenWidth * 2 - 1) * w, (position.y / screenHeight * 2 - 1) * h, position.z);
			return transform.position + transform.rotation * local;
		}
	}

	public static class GL
	{
		public const int TRIANGLES = 4, QUADS = 7;

		public class Primitive
		{
			public int mode;
			public Material material;
			public readonly List<Vector3> vertices = new List<Vector3>();
		}

		internal static Material current;
		static Primitive open;

		/// <summary>The primitives of the current frame's drawing.</summary>
		public static readonly List<Primitive> primitives = new List<Primitive>();

		public static void Begin(int mode)
		{
			open = new Primitive { mode = mode, material = current };
			primitives.Add(open);
		}

		public static void Vertex(Vector3 v) { open.vertices.Add(v); }

		public static void End() { open = null; }
	}

	public static class RenderSettings
	{
		public static Material skybox;
		public static Color fogColor;
		public static Color ambientLight;
	}

	public class GUIText : Behaviour
	{
		Material assigned;

		public string text = "";

		public Material material
		{
			get { return assigned ?? (assigned = new Material("")); }
			set { assigned = value; }
		}
	}

	public class GUITexture : Behaviour
	{
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>Plays until stopped.</summary>
	public class AudioSource : Behaviour
	{
		bool playing;

		public AudioClip clip;
		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = true;
			Engine.played.Add(clip != null ? clip.name : name);
		}

		public void Stop() { playing = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Engine.played.Add(clip.name);
		}
	}

	/// <summary>Plays for its duration, then stops.</summary>
	public class ParticleSystem : Component
	{
		float remaining;

		public float duration = 0.5f;
		public float startSpeed = 5f;
		public int particleCount;

		public bool isPlaying { get { return remaining > 0; } }

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			foreach (var p in Systems(withChildren))
			{
				p.remaining = p.duration;
				Engine.played.Add(p.name + " particles");
			}
		}

		/// <summary>Restarts the effect at time t, paused.</summary>
		public void Simulate(float t, bool withChildren)
		{
			foreach (var p in Systems(withChildren))
				p.remaining = 0;
		}

		public void Emit(int count) { particleCount += count; }

		ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}

		internal void Tick()
		{
			if (remaining > 0)
				remaining -= Time.deltaTime;
		}
	}
}
