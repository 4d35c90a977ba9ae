// Host program (see README.md): builds the game's four scenes in code, in place of the engine's
// scene files. Art and sounds are blank placeholders named after their field; meshes are cubes.
using UnityEngine;

public static class Scenes
{
	/// <summary>The player's spawn: every job is placed a few units from it, at its depth.</summary>
	public static readonly Vector3 Spawn = new Vector3(0, 0.5f, 17.5f);

	public static void Register()
	{
		// The numbers are the level indices: the tests start each scene by its number and expect
		// level 1's exit to load 2 and the final exit to load 0.
		Engine.RegisterScene(0, "Title", Title);
		Engine.RegisterScene(1, "Level 1-1", Level1);
		Engine.RegisterScene(2, "Level 2-3", Level2);
		Engine.RegisterScene(3, "Credits", CreditsScene);
	}

	static void Title()
	{
		Rig();
		var title = Make("Title", new Vector3(0, 5, 17.5f));
		title.AddComponent<TitleText>();
		// Letters sit at x = -1.5, 0 and 1.5. The parent is set after they are placed, and the
		// parent setter keeps their world positions.
		for (int i = 0; i < 3; i++)
			Block("Letter " + (i + 1), new Vector3(i * 1.5f - 1.5f, 5, 17.5f), Vector3.one, Color.white).transform.parent = title.transform;
		var play = Make("Play", new Vector3(3, 0.5f, 17.5f));
		play.AddComponent<playButton>();
		play.AddComponent<ParticleSystem>();
		play.AddComponent<Renderer>();
		play.AddComponent<Collider>();
		Sound("poof", false);
		Make("Title Screen", Vector3.zero).AddComponent<TitleScreen>();
		var fade = Make("Fade", Vector3.zero);
		fade.AddComponent<GUITexture>();
		fade.AddComponent<FadeIn>();
		Make("Clouds", new Vector3(0, 10, 30)).AddComponent<Slide>();
	}

	static void Level1()
	{
		Rig();
		Hud("Silly Fun Loop");
		Token(new Vector3(2, 1, 18.5f));
		Token(new Vector3(4, 1, 18.5f));
		Foe("Gooby", EnemyAI.AIType.Slime, new Vector3(-7, 0.5f, 17.7f), 1, false);
		Foe("Bird", EnemyAI.AIType.Bird, new Vector3(-4, 0.5f, 17.7f), 0.6f, false);
		// Half a unit thick at y 0.25, the lift spans y 0 to 0.5, so it rests on the ground's top
		// at y 0.
		var lift = Block("Lift", new Vector3(8, 0.25f, 17.5f), new Vector3(2, 0.5f, 2), Color.white);
		lift.AddComponent<Lift>();
		var crate = Block("Crate", new Vector3(6, 2.5f, 17.5f), Vector3.one, new Color(0.6f, 0.4f, 0.2f));
		crate.AddComponent<Moveable>();
		var body = crate.AddComponent<Rigidbody>();
		// Kinematic and weightless, the crate hangs at y 2.5 until made dynamic. The crate test
		// expects it kinematic again at this spot after a fall.
		body.isKinematic = true;
		body.useGravity = false;
		Exit(new Vector3(10, 1, 17.5f), false);
		Make("Second Camera", new Vector3(0, 3.35f, 0)).AddComponent<Camera>().gameObject.AddComponent<SecondCamera>();
	}

	static void Level2()
	{
		Rig();
		Hud("Jaunty Gumption");
		Foe("Gooby", EnemyAI.AIType.Slime, new Vector3(8, 1, 17.7f), 2, true);
		var gate = Block("Gate", new Vector3(12, 2, 17.5f), new Vector3(1, 4, 1), Color.white);
		var body = gate.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		Sound("boom", false);
		Token(new Vector3(3, 1, 18.5f));
		Exit(new Vector3(16, 1, 17.5f), false);
		Make("Second Camera", new Vector3(0, 3.35f, 0)).AddComponent<Camera>().gameObject.AddComponent<SecondCamera>();
	}

	static void CreditsScene()
	{
		var camera = Rig();
		Hud("Blipotron");
		var credits = camera.AddComponent<Credits>();
		var bird = Enemy("Bird", EnemyAI.AIType.Bird, 0.6f);
		bird.isTemplate = true;
		// These are template bodies for the credits to copy. Instantiate names the copies
		// "Bird(Clone)" and "Crate(Clone)", which the credits test looks for.
		credits.Bird = bird.rigidbody;
		var crate = Make("Crate", Vector3.zero);
		crate.AddComponent<Collider>();
		crate.AddComponent<Renderer>();
		credits.Crate = crate.AddComponent<Rigidbody>();
		crate.isTemplate = true;
		for (int n = 1; n < 5; n++)
		{
			var block = Make("Body " + n, Vector3.zero);
			Text("Body " + n + " Title", "Credits " + n, true).transform.parent = block.transform;
			Text("Body " + n + " Text", "Names " + n, true).transform.parent = block.transform;
		}
		Exit(new Vector3(10, 1, 17.5f), true);
	}

	/// <summary>The player rig, the ground under it, the light and the main camera, which it returns.</summary>
	static GameObject Rig()
	{
		// This is only the starting tint. The tests read other tints and fog colours once a scene
		// runs.
		RenderSettings.skybox = Mat("Skybox");
		RenderSettings.skybox.SetColor("_Tint", new Color(0.5f, 0.5f, 0.5f, 1));
		Block("Ground", new Vector3(5, -0.5f, 17.5f), new Vector3(30, 1, 4), new Color(0.3f, 0.7f, 0.3f));

		var player = Make("CollisionCylinder", Spawn);
		var character = player.AddComponent<Character>();
		character.HappyFace = Mat("HappyFace");
		character.VeryHappyFace = Mat("VeryHappyFace");
		character.SadFace = Mat("SadFace");
		character.UpFace = Mat("UpFace");
		character.ScaredFace = Mat("ScaredFace");
		character.AttackFace = Mat("AttackFace");
		character.YaySound = new AudioClip("YaySound");
		character.OwSound = new AudioClip("OwSound");
		character.OohSound = new AudioClip("OohSound");
		character.LandSound = new AudioClip("LandSound");
		character.AttackSound = new AudioClip("AttackSound");
		player.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		player.AddComponent<Collider>();
		var face = Make("Character", Spawn, player.transform);
		face.AddComponent<Renderer>().material = character.HappyFace;
		Make("Attack", Spawn, player.transform).AddComponent<ParticleSystem>();
		Sound("crank", false).transform.parent = player.transform;
		foreach (var side in new[] { "Right", "Left" })
		{
			// The hands are separate root bodies, offset ±0.8 in x, 0.1 up and 0.19 deeper. The
			// depth test expects the left hand at the player's z + 0.19.
			var hand = Make(side + " Hand", Spawn + new Vector3(side == "Right" ? 0.8f : -0.8f, 0.1f, 0.19f));
			hand.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
			hand.AddComponent<Rigidbody>().drag = 5;
			hand.AddComponent<Collider>();
			hand.AddComponent<Renderer>();
		}
		var sphere = Make("AttackSphere", Spawn);
		sphere.AddComponent<Rigidbody>().useGravity = false;
		sphere.AddComponent<Collider>().isTrigger = true;

		var camera = Make("Main Camera", new Vector3(0, 3.35f, 0));
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraUpdate>();
		Make("Sun", Spawn).AddComponent<Light>();
		return camera;
	}

	/// <summary>The lives, the token counter, the continue prompt, the results and the music.</summary>
	static void Hud(string music)
	{
		var lives = Make("Lives", Vector3.zero);
		lives.AddComponent<LivesGUI>();
		for (int n = 1; n < 4; n++)
			Make("Life" + n, Vector3.zero).AddComponent<GUITexture>();
		Text("Tokens", "0", true).gameObject.AddComponent<TokenGUI>();
		foreach (var name in new[] { "Continue", "Countdown", "Click here" })
		{
			Text(name, name, false);
			Text(name + " Shadow", name, false);
		}
		// Found by name after both texts exist. Find returns the first match, so this name must
		// stay unique in the scene.
		GameObject.Find("Continue Shadow").AddComponent<ContinueScript>();
		Text("Results", "Results", false);
		Text("EnemyPercent", "", false);
		Text("TokenPercent", "", false);
		foreach (var name in new[] { "EnemyIcon", "TokensIcon" })
			Make(name, Vector3.zero).AddComponent<GUITexture>().enabled = false;
		Sound("EndofLevel", false);
		// The music object is named after its track, and only it starts playing. The exit test
		// checks by that name that it has stopped.
		Sound(music, true);
	}

	static void Token(Vector3 position)
	{
		var token = Make("Token", position);
		token.tag = "Token";
		token.AddComponent<Token>();
		token.AddComponent<Collider>().isTrigger = true;
		Make("TokenMesh", position, token.transform).AddComponent<Renderer>();
		Make("Sparkle", position, token.transform).AddComponent<ParticleSystem>();
	}

	static void Foe(string name, EnemyAI.AIType type, Vector3 position, float size, bool boss)
	{
		var foe = Enemy(name, type, size);
		foe.tag = "Foe";
		foe.transform.position = position;
		var ai = foe.GetComponent<EnemyAI>();
		ai.boss = boss;
		var slimeBall = Ball("SlimeBall", false);
		ai.SlimeBall = slimeBall;
		ai.GiantSlimeBall = Ball("GiantSlimeBall", true);
		// The small Gooby copies the foe's size and shares its two ball templates. As a template
		// it stays out of the scene until newGooby is instantiated.
		var small = Enemy("Gooby", EnemyAI.AIType.Slime, size);
		small.tag = "Foe";
		var smallAi = small.GetComponent<EnemyAI>();
		smallAi.SlimeBall = slimeBall;
		smallAi.GiantSlimeBall = ai.GiantSlimeBall;
		small.isTemplate = true;
		ai.newGooby = small.rigidbody;
	}

	/// <summary>An enemy with its body, textures, sounds and conversion particles.</summary>
	static GameObject Enemy(string name, EnemyAI.AIType type, float size)
	{
		var foe = Make(name, Vector3.zero);
		foe.transform.localScale = new Vector3(size, size, size);
		var ai = foe.AddComponent<EnemyAI>();
		ai.type = type;
		// For "Gooby" these are GoobyTexture and GoobyHappyTexture. The befriending test reads the
		// second name from the renderer.
		ai.texture = Mat(name + "Texture");
		ai.happyTexture = Mat(name + "HappyTexture");
		ai.attackSound = new AudioClip("attackSound");
		ai.bigAttackSound = new AudioClip("bigAttackSound");
		foe.AddComponent<Rigidbody>().drag = 4;
		foe.AddComponent<Collider>();
		foe.AddComponent<Renderer>();
		foe.AddComponent<ParticleSystem>();
		var convert = Make("convertSystem", Vector3.zero);
		ai.convertSystem = convert.AddComponent<ParticleSystem>();
		convert.isTemplate = true;
		return foe;
	}

	static Rigidbody Ball(string name, bool giant)
	{
		// A giant ball gets Block's 2-unit cube, which the halving leaves at scale 1. A small ball
		// ends at scale 0.5.
		var ball = giant ? Block(name, Vector3.zero, new Vector3(2, 2, 2), new Color(0.4f, 0.8f, 0.3f)) : Make(name, Vector3.zero);
		ball.transform.localScale *= 0.5f;
		ball.AddComponent<SlimeBall>().Giant = giant;
		var body = ball.AddComponent<Rigidbody>();
		body.useGravity = !giant;
		(ball.collider ?? ball.AddComponent<Collider>()).isTrigger = true;
		if (ball.renderer == null)
			ball.AddComponent<Renderer>();
		ball.AddComponent<ParticleSystem>();
		ball.isTemplate = true;
		return body;
	}

	static void Exit(Vector3 position, bool final)
	{
		var exit = Make("Exit", position);
		exit.AddComponent<Exit>().FinalExit = final;
		exit.AddComponent<Collider>().isTrigger = true;
	}

	/// <summary>A cube drawn as its cross-section, with a collider.</summary>
	static GameObject Block(string name, Vector3 position, Vector3 scale, Color color)
	{
		var block = Make(name, position);
		block.transform.localScale = scale;
		block.AddComponent<MeshFilter>().sharedMesh = Cube;
		block.AddComponent<Renderer>().material = Mat(name + "Material");
		block.AddComponent<CrossSectionRenderer>().LineColor = color;
		block.AddComponent<Collider>();
		return block;
	}

	static GUIText Text(string name, string text, bool enabled)
	{
		var g = Make(name, Vector3.zero).AddComponent<GUIText>();
		g.text = text;
		g.enabled = enabled;
		return g;
	}

	static AudioSource Sound(string name, bool play)
	{
		var source = Make(name, Vector3.zero).AddComponent<AudioSource>();
		source.clip = new AudioClip(name);
		if (play)
			source.Play();
		return source;
	}

	static GameObject Make(string name, Vector3 position, Transform parent = null)
	{
		var g = new GameObject(name);
		// The parent is set before the position, so the given position is always in world space,
		// even under a parent.
		g.transform.parent = parent;
		g.transform.position = position;
		return g;
	}

	static Material Mat(string name)
	{
		// These names matter, because the tests compare renderer.material.name with them.
		return new Material("") { name = name };
	}

	/// <summary>The unit cube centred on its origin: 8 corners, 12 outward-wound triangles.</summary>
	static readonly Mesh Cube = new Mesh
	{
		vertices = new[]
		{
			new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, -0.5f, -0.5f), new Vector3(0.5f, 0.5f, -0.5f), new Vector3(-0.5f, 0.5f, -0.5f),
			new Vector3(-0.5f, -0.5f, 0.5f), new Vector3(0.5f, -0.5f, 0.5f), new Vector3(0.5f, 0.5f, 0.5f), new Vector3(-0.5f, 0.5f, 0.5f),
		},
		triangles = new[]
		{
			0, 2, 1, 0, 3, 2,   4, 5, 6, 4, 6, 7,   0, 1, 5, 0, 5, 4,
			3, 7, 6, 3, 6, 2,   1, 2, 6, 1, 6, 5,   0, 4, 7, 0, 7, 3,
		}
	};
}
