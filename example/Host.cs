// Host program (see README.md): does the engine's part for this game on the stand-in. It runs the
// frames, takes the typed commands, delivers the contacts that the engine's physics would make
// (the touch command and the ground block) and prints the status line.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
	static readonly List<KeyValuePair<Collider, Collider>> touches = new List<KeyValuePair<Collider, Collider>>();
	static readonly HashSet<Rigidbody> grounded = new HashSet<Rigidbody>();
	static List<System.Action> exits = new List<System.Action>();
	static bool registered;

	/// <summary>Loads scene N, with the same random numbers every run.</summary>
	public static void Start(int scene)
	{
		if (!registered)
		{
			Scenes.Register();
			Engine.PhysicsStepped += Step;
			registered = true;
		}
		touches.Clear();
		exits.Clear();
		grounded.Clear();
		Random.seed = 1;
		Engine.Load(scene);
	}

	public static void Wait(float seconds)
	{
		for (int i = 0; i < (int)System.Math.Round(seconds * 50); i++)
			Engine.Frame();
	}

	/// <summary>Runs one command; returns what it prints, ending with the status line.</summary>
	public static string Run(string line)
	{
		var parts = line.Trim().Split(' ', 2);
		var rest = parts.Length > 1 ? parts[1].Trim() : "";
		string said = null;
		switch (parts[0])
		{
			case "hold":
				Input.Press(rest);
				break;
			case "release":
				Input.Release(rest);
				break;
			case "mouse":
				Input.mousePosition = Point(rest);
				break;
			case "click":
				Input.mousePosition = Point(rest);
				Input.Press("mouse 0");
				Engine.Frame();
				Input.Release("mouse 0");
				Engine.Frame();
				break;
			case "touch":
				said = Touch(rest);
				break;
			case "wait":
				Wait(float.Parse(rest, CultureInfo.InvariantCulture));
				break;
			case "show":
				said = Show(rest);
				break;
			default:
				said = "unknown command: " + line.Trim();
				break;
		}
		return (said == null ? "" : said + "\n") + Status();
	}

	static Vector3 Point(string text)
	{
		var xy = text.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
		return new Vector3(xy[0], xy[1], 0);
	}

	/// <summary>Names may hold spaces: the split is the one at which both objects exist.</summary>
	static string Touch(string names)
	{
		var words = names.Split(' ');
		for (int i = 1; i < words.Length; i++)
		{
			var a = GameObject.Find(string.Join(" ", words.Take(i)));
			var b = GameObject.Find(string.Join(" ", words.Skip(i)));
			if (a != null && b != null && a.collider != null && b.collider != null)
			{
				touches.Add(new KeyValuePair<Collider, Collider>(a.collider, b.collider));
				Engine.Frame();
				return null;
			}
		}
		return "no two objects with colliders named " + names;
	}

	/// <summary>After each physics step: the ground holds the bodies up, then the messages go out:
	/// the last step's exits, the touches, then the ground's.</summary>
	static void Step()
	{
		var landings = Ground();
		var due = exits;
		exits = new List<System.Action>();
		foreach (var exit in due)
			exit();
		foreach (var t in touches)
			Contact(t.Key, t.Value);
		touches.Clear();
		foreach (var landing in landings)
			landing();
	}

	/// <summary>A trigger on either side gives OnTriggerEnter; else OnCollisionEnter, with one
	/// contact whose normal points from the other toward this one along the axis on which the two
	/// are farthest apart, and OnCollisionExit one step later.</summary>
	static void Contact(Collider a, Collider b)
	{
		if (!a.enabled || !b.enabled)
			return;
		if (a.isTrigger || b.isTrigger)
		{
			a.SendMessage("OnTriggerEnter", b);
			b.SendMessage("OnTriggerEnter", a);
			return;
		}
		var d = a.transform.position - b.transform.position;
		var n = Mathf.Abs(d.x) >= Mathf.Abs(d.y) && Mathf.Abs(d.x) >= Mathf.Abs(d.z) ? new Vector3(d.x, 0, 0)
			: (Mathf.Abs(d.y) >= Mathf.Abs(d.z) ? new Vector3(0, d.y, 0) : new Vector3(0, 0, d.z));
		var toA = new Collision(b, new[] { new ContactPoint(a.transform.position, n.normalized) });
		var toB = new Collision(a, new[] { new ContactPoint(b.transform.position, -n.normalized) });
		a.SendMessage("OnCollisionEnter", toA);
		b.SendMessage("OnCollisionEnter", toB);
		exits.Add(() =>
		{
			a.SendMessage("OnCollisionExit", toA);
			b.SendMessage("OnCollisionExit", toB);
		});
	}

	/// <summary>A body that has sunk into the ground block's top, within its x extent, is put back on
	/// it without its downward speed, and slowed by friction while on it; the collision messages
	/// for both are returned.</summary>
	static List<System.Action> Ground()
	{
		var messages = new List<System.Action>();
		var ground = GameObject.Find("Ground");
		if (ground == null)
			return messages;
		Vector3 gp = ground.transform.position, gs = ground.transform.localScale;
		float top = gp.y + gs.y / 2;
		foreach (Rigidbody body in Object.FindObjectsOfType(typeof(Rigidbody)))
		{
			var c = body.collider;
			if (body.isKinematic || c == null || !c.enabled || c.isTrigger)
				continue;
			var p = body.transform.position;
			float half = body.transform.lossyScale.y / 2;
			bool over = Mathf.Abs(p.x - gp.x) <= gs.x / 2 && p.y >= gp.y - gs.y / 2;
			bool touching = over && p.y - half < top + 0.001f;
			if (over && p.y - half < top)
			{
				body.transform.position = new Vector3(p.x, top + half, p.z);
				if (body.velocity.y < 0)
					body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
			}
			if (touching)
			{
				// Friction, as the engine's default material gives: the sliding speed drops by 0.6 g.
				var slide = new Vector3(body.velocity.x, 0, body.velocity.z);
				float slow = 0.6f * -Physics.gravity.y * Time.fixedDeltaTime;
				body.velocity -= slide.magnitude <= slow ? slide : slide.normalized * slow;
			}
			bool was = grounded.Contains(body);
			var message = touching ? (was ? "OnCollisionStay" : "OnCollisionEnter") : (was ? "OnCollisionExit" : null);
			if (touching)
				grounded.Add(body);
			else
				grounded.Remove(body);
			if (message == null)
				continue;
			var point = new Vector3(p.x, top, p.z);
			messages.Add(() =>
			{
				body.SendMessage(message, new Collision(ground.collider, new[] { new ContactPoint(point, Vector3.up) }));
				ground.SendMessage(message, new Collision(c, new[] { new ContactPoint(point, Vector3.down) }));
			});
		}
		return messages;
	}

	static string Alpha(float a)
	{
		return a < 1 ? " a=" + a.ToString("F2") : "";
	}

	public static string Status()
	{
		var s = new StringBuilder("[" + Application.loadedLevel + " " + Application.loadedLevelName + " t=" + Time.timeSinceLevelLoad.ToString("F2") + "]");
		var player = GameObject.Find("CollisionCylinder");
		if (player != null)
			s.Append(" player " + player.transform.position + " v " + player.rigidbody.velocity + " health " + player.GetComponent<Character>().health
				+ " face " + GameObject.Find("Character").renderer.material.name);
		s.Append(" | lives " + LivesGUI.lives + " | depth " + CrossSectionRenderer.crossSectionDepth.ToString("F3"));
		var texts = Object.FindObjectsOfType(typeof(GUIText)).Cast<GUIText>().Where(t => t.enabled).Select(t => t.name + " \"" + t.text + "\"" + Alpha(t.material.color.a));
		s.Append(" | texts: " + string.Join(", ", texts));
		var textures = Object.FindObjectsOfType(typeof(GUITexture)).Cast<GUITexture>().Where(t => t.enabled).Select(t => t.name + Alpha(t.color.a));
		s.Append(" | textures: " + string.Join(", ", textures));
		s.Append(" | played: " + string.Join(", ", Engine.played));
		Engine.played.Clear();
		int triangles = GL.primitives.Where(p => p.mode == GL.TRIANGLES).Sum(p => p.vertices.Count / 3);
		int quads = GL.primitives.Where(p => p.mode == GL.QUADS).Sum(p => p.vertices.Count / 4);
		s.Append(" | drawn: " + triangles + " triangles, " + quads + " quads");
		return s.ToString();
	}

	static string Show(string name)
	{
		var g = GameObject.Find(name);
		if (g == null)
			return "no object named " + name;
		var t = g.transform;
		var s = new StringBuilder(name + ": position " + t.position + " rotation " + t.eulerAngles + " scale " + t.localScale);
		if (g.rigidbody != null)
			s.Append(" velocity " + g.rigidbody.velocity + (g.rigidbody.isKinematic ? " kinematic" : "") + (g.rigidbody.useGravity ? "" : " no gravity"));
		if (g.collider != null)
			s.Append(" collider " + (g.collider.enabled ? "on" : "off") + (g.collider.isTrigger ? " trigger" : ""));
		if (g.renderer != null)
			s.Append(" renderer " + (g.renderer.enabled ? "on" : "off") + " material " + g.renderer.material.name);
		if (g.particleSystem != null)
			s.Append(" particles " + (g.particleSystem.isPlaying ? "playing" : "stopped"));
		if (g.audio != null)
			s.Append(" sound " + (g.audio.isPlaying ? "playing" : "stopped"));
		if (g.guiTexture != null)
			s.Append(" color " + g.guiTexture.color);
		if (g.camera != null)
			s.Append(" near " + g.camera.nearClipPlane.ToString("F3") + " far " + g.camera.farClipPlane.ToString("F3")
				+ " | sky tint " + RenderSettings.skybox.GetColor("_Tint") + " fog " + RenderSettings.fogColor + " ambient " + RenderSettings.ambientLight);
		return s.ToString();
	}
}
