// One test a job, each through the example's scenes and host.
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Tests for scene 0. Game.Start already waits 0.1 s, so each later wait adds to that.
/// </summary>
public class TitleJobs
{
	[Fact]
	public void SkyCyclesThroughThreePhasesAndLeavingPutsFogBack()
	{
		Start(0);
		// The 0.1 s from Start plus 9.9 puts the checks at 10 s. The next two waits put them at 20
		// s and 30 s, one for each sky phase.
		Host.Wait(9.9f);
		var tint = RenderSettings.skybox.GetColor("_Tint");
		Near(1, tint.r);
		Near(0, tint.b);
		// In the first phase the fog's green runs 0.35 above the tint's green.
		Near(tint.g + 0.35f, RenderSettings.fogColor.g);
		Host.Wait(10);
		tint = RenderSettings.skybox.GetColor("_Tint");
		Near(0, tint.r + tint.g);
		Assert.InRange(tint.b, 0.3f, 0.7f);
		Host.Wait(10);
		tint = RenderSettings.skybox.GetColor("_Tint");
		// A sum of 3 with every channel near 1 is the white phase. The fog's blue of 1.35 is that
		// channel plus the same 0.35 offset.
		Near(3, tint.r + tint.g + tint.b);
		Near(1.35f, RenderSettings.fogColor.b);
		Host.Start(1);
		// The fog that the title's camera set from its tint (0.7 x 0.65 + 0.4) before the title screen kept it.
		Near(0.855f, RenderSettings.fogColor.b);
	}

	[Fact]
	public void TitleFliesInTiltsWithTheMouseAndFreezes()
	{
		Start(0);
		var title = Find("Title").transform;
		// At 0.1 s the title is still flying in, so only a range is checked. After 3 s it must sit
		// exactly at its rest point.
		Assert.InRange(title.position.z, 110f, 117.5f);
		Host.Run("mouse 0 0");
		Host.Wait(3);
		Assert.Equal(new Vector3(0, 5, 17.5f), title.position);
		// The pointer at (0, 0) tilts the title by 10 degrees about each axis. Euler angles wrap
		// into 0 to 360, so a tilt of -10 reads as 350.
		Near(350, title.eulerAngles.x);
		Near(10, title.eulerAngles.y);
		Assert.NotEmpty(Field<System.Collections.IList>(Find("Letter 1").GetComponent<CrossSectionRenderer>(), "LinesArray"));
		title.SendMessage("Freeze");
		// After Freeze the pointer goes to the opposite corner. The x tilt must stay at 350, which
		// shows the title no longer follows the mouse.
		Host.Run("mouse 960 600");
		Host.Wait(0.1f);
		Near(350, title.eulerAngles.x);
	}

	[Fact]
	public void PlayButtonLaunchesThePlayerAndLoadsLevelOne()
	{
		Start(0);
		// Run gives the played list of the status line, so one touch must both puff the Play
		// particles and sound poof.
		var played = Run("touch CollisionCylinder Play");
		Assert.Contains("Play particles", played);
		Assert.Contains("poof", played);
		Assert.False(Find("Play").renderer.enabled);
		Assert.True(Field<bool>(Find("Title").GetComponent<TitleText>(), "freeze"));
		Host.Wait(0.1f);
		Assert.True(Player.position.y > 5);
		// 1.2 s after the touch the title is still loaded. By 1.3 s Level 1-1 has replaced it, so
		// the load falls in that gap.
		Host.Wait(1.1f);
		Assert.Equal(0, Application.loadedLevel);
		Host.Wait(0.1f);
		Assert.Equal("Level 1-1", Application.loadedLevelName);
	}

	[Fact]
	public void FadeInStartsAtSixSeconds()
	{
		Start(0);
		// At 5.9 s the fade has not begun. At 7.0 s, one second past six, its alpha must be 0.5.
		Host.Wait(5.8f);
		Assert.Equal(0, Find("Fade").guiTexture.color.a);
		Host.Wait(1.1f);
		Near(0.5f, Find("Fade").guiTexture.color.a);
	}

	[Fact]
	public void SlideMovesOneUnitASecondAlongMinusX()
	{
		Start(0);
		var x = Find("Clouds").transform.position.x;
		Host.Wait(2);
		Near(x - 2, Find("Clouds").transform.position.x);
	}
}

public class LevelJobs
{
	[Fact]
	public void PlayerRunsAtFiveJumpsAndLands()
	{
		Start(1);
		Host.Run("hold d");
		Host.Wait(1);
		// The speed is read twice, 0.5 s apart. Equal values show the run speed has settled before
		// it is compared with 5.
		var speed = Find("CollisionCylinder").rigidbody.velocity.x;
		Host.Wait(0.5f);
		Assert.Equal(speed, Find("CollisionCylinder").rigidbody.velocity.x);
		Near(5, speed, 0.5f);
		Host.Run("release d");
		Host.Run("hold space");
		Host.Wait(0.1f);
		Host.Run("release space");
		Assert.True(Controller.falling && Player.position.y > 1);
		var played = "";
		// The loop is capped at 300 steps of 0.02 s, 6 s in all. It also checks that the fall
		// never goes faster than 12 down.
		for (int i = 0; i < 300 && Controller.falling; i++)
		{
			played += Run("wait 0.02");
			Assert.True(Find("CollisionCylinder").rigidbody.velocity.y >= -12);
		}
		Assert.False(Controller.falling);
		Assert.Contains("LandSound", played);
	}

	[Fact]
	public void DepthMovesThePlayerCutAndCameras()
	{
		Start(1);
		Host.Run("hold w");
		Host.Wait(1);
		var z = Player.position.z;
		// One second of holding w takes the player from depth 17.5 to 19.15. Each figure below is
		// tied to that depth z by a fixed offset.
		Near(17.5f + 1.65f, z);
		Assert.True(Find("crank").audio.isPlaying);
		Near(z - 0.001f, CrossSectionRenderer.crossSectionDepth, 1e-4f);
		Near(z - 0.011f, Find("Main Camera").camera.nearClipPlane, 1e-4f);
		Near(z, Find("Second Camera").camera.farClipPlane, 1e-4f);
		Near(z + 0.19f, Find("Left Hand").transform.position.z, 1e-4f);
		Host.Run("release w");
		Host.Wait(0.1f);
		Assert.False(Find("crank").audio.isPlaying);
	}

	[Fact]
	public void AttackThrowsTheSphereTowardThePointer()
	{
		Start(1);
		// x = 900 lies right of the centre of the 960-pixel screen. The sphere must fly toward +x
		// while the player recoils toward -x.
		var played = Run("click 900 300");
		Assert.Contains("AttackSound", played);
		Assert.True(Find("Attack").particleSystem.isPlaying);
		Assert.True(Find("AttackSphere").rigidbody.velocity.x > 0);
		Assert.True(Find("CollisionCylinder").rigidbody.velocity.x < 0);
		Assert.Equal("AttackFace", Find("Character").renderer.material.name);
		Assert.True(Find("AttackSphere").collider.enabled);
		// A second click during the attack plays no sound. 0.7 s later the sphere's collider must
		// be off.
		Assert.DoesNotContain("AttackSound", Run("click 100 300"));
		Host.Wait(0.7f);
		Assert.False(Find("AttackSphere").collider.enabled);
	}

	[Fact]
	public void HitsCostHealthThenALife()
	{
		Start(1);
		// The second touch comes straight after the first, yet health drops by only one, to 2.
		Host.Run("touch CollisionCylinder Bird");
		Host.Run("touch CollisionCylinder Bird");
		Assert.Equal(2, Controller.health);
		Host.Wait(0.1f);
		Assert.False(Find("Right Hand").renderer.enabled);
		Host.Wait(5);
		Host.Run("touch CollisionCylinder Bird");
		Host.Wait(1);
		Assert.Equal("SadFace", Find("Character").renderer.material.name);
		Assert.False(Find("Left Hand").renderer.enabled);
		// Holding a moves the player away from the spot of the fatal hit. The respawn must then
		// put x back at the spawn point, equal to one decimal place.
		Host.Wait(4.5f);
		Host.Run("hold a");
		Host.Wait(0.5f);
		Host.Run("touch CollisionCylinder Bird");
		Host.Wait(0.02f);
		Assert.Equal((3, 2), (Controller.health, LivesGUI.lives));
		Assert.Equal(Scenes.Spawn.x, Player.position.x, 1);
		Assert.False(Find("Life3").guiTexture.enabled);
		Assert.True(Find("Life2").guiTexture.enabled);
	}

	[Fact]
	public void CrossSectionsAreDrawnAtTheDepth()
	{
		Start(1);
		// From the start depth of 17.5, the cut is at 17.499, and the fill is drawn 0.0003 beyond
		// it at 17.4993.
		var fill = GL.primitives.Where(p => p.mode == GL.TRIANGLES).SelectMany(p => p.vertices).ToList();
		Assert.NotEmpty(fill);
		Assert.All(fill, v => Near(17.4993f, v.z, 1e-4f));
		Assert.Contains(GL.primitives, p => p.mode == GL.QUADS && p.vertices.Any(v => v.z > 17.4991f));
		Host.Run("hold s");
		Host.Wait(0.5f);
		// After moving with s, the fill keeps the same 0.0003 offset from the new cut depth, which
		// must now be under 17.
		Assert.All(GL.primitives.Where(p => p.mode == GL.TRIANGLES).SelectMany(p => p.vertices), v => Near(CrossSectionRenderer.crossSectionDepth + 0.0003f, v.z, 1e-4f));
		Assert.True(CrossSectionRenderer.crossSectionDepth < 17);
	}

	[Fact]
	public void CameraFollowsAndTintsByLevel()
	{
		Start(2);
		var camera = Find("Main Camera").transform;
		Assert.Equal(3.35f, camera.position.y);
		Near(0.55f, RenderSettings.skybox.GetColor("_Tint").r);
		// The fog's red follows the level's tint as 0.55 × 0.7 + 0.4 = 0.785.
		Near(0.55f * 0.7f + 0.4f, RenderSettings.fogColor.r);
		Host.Run("hold d");
		Host.Run("hold space");
		Host.Wait(0.5f);
		Assert.Equal(Player.position.x, camera.position.x);
		Assert.Equal(Player.position.y, camera.position.y);
	}

	[Fact]
	public void LightStaysAboveTheCharacter()
	{
		Start(1);
		Host.Run("hold d");
		Host.Wait(0.5f);
		// The sun keeps an exact offset of (-5, 20, -10) from the character even while the player
		// runs.
		Assert.Equal(Find("Character").transform.position + new Vector3(-5, 20, -10), Find("Sun").transform.position);
	}

	[Fact]
	public void TokenCountsOnceAndGoes()
	{
		Start(1);
		var token = Find("Token");
		// Two touches in a row must count the token only once.
		var played = Run("touch CollisionCylinder Token", "touch CollisionCylinder Token");
		Assert.Equal((1, 1), (TokenGUI.tokens, TokenGUI.totalTokens));
		Assert.Contains("YaySound", played);
		Assert.Equal("VeryHappyFace", Find("Character").renderer.material.name);
		Assert.False(token.transform.FindChild("TokenMesh").renderer.enabled);
		Assert.Equal("1", Find("Tokens").guiText.text);
		// After 3 s a new Token object stands in for the old one. It must spin and sit one unit
		// deeper than the character.
		Host.Wait(3);
		Assert.NotSame(token, Find("Token"));
		var spin = Find("TokenMesh").transform.eulerAngles.y;
		Host.Wait(0.1f);
		Assert.NotEqual(spin, Find("TokenMesh").transform.eulerAngles.y);
		Near(Find("Character").transform.position.z + 1, Find("Token").transform.position.z);
		// With health at 1, the same pickup gives HappyFace, not VeryHappyFace.
		Controller.health = 1;
		Host.Run("touch CollisionCylinder Token");
		Assert.Equal("HappyFace", Find("Character").renderer.material.name);
	}

	[Fact]
	public void SlimeShootsAndHopsAndTheAttackBefriendsIt()
	{
		Start(1);
		// The slime must shoot within 3 s of the scene starting, and the ball must head toward +x.
		var ball = Await("SlimeBall(Clone)", 3);
		Assert.True(ball.rigidbody.velocity.x > 0);
		Assert.True(Find("Gooby").rigidbody.velocity.y > 0);
		var bird = Find("Bird").transform.position.x;
		Host.Run("touch CollisionCylinder SlimeBall(Clone)");
		Assert.Equal(2, Controller.health);
		Host.Run("click 100 300");
		Assert.Contains("Gooby particles", Run("touch AttackSphere Gooby"));
		Host.Wait(0.5f);
		Assert.True(Find("Gooby").GetComponent<EnemyAI>().friendly);
		Assert.Equal("GoobyHappyTexture", Find("Gooby").renderer.material.name);
		// Befriending the one slime must make both percentages read 50.
		Assert.Equal((50, 50), (EnemyAI.Percent(), EnemyAI.FinalPercent()));
		Assert.True(Find("Bird").transform.position.x > bird);
		// Moving the bird to this spot must turn its gravity off by the next step.
		Find("Bird").transform.position = new Vector3(-30, 10, 17.7f);
		Host.Wait(0.02f);
		Assert.False(Find("Bird").rigidbody.useGravity);
	}

	[Fact]
	public void BattedBallHurtsTheBoss()
	{
		Start(2);
		Await("SlimeBall(Clone)", 40);
		Host.Run("click 900 300");
		Host.Run("touch AttackSphere SlimeBall(Clone)");
		// A batted ball must move at exactly twice the sphere's velocity.
		Assert.Equal(Find("AttackSphere").rigidbody.velocity * 2, Find("SlimeBall(Clone)").rigidbody.velocity);
		Host.Run("touch SlimeBall(Clone) Gooby");
		// The hit must shrink the boss to a scale of 1.8, checked to four decimal places, and make
		// a Gooby clone appear.
		Assert.Equal(1.8f, Find("Gooby").transform.localScale.x, 4);
		Assert.NotNull(Find("Gooby(Clone)"));
		Host.Run("touch AttackSphere Gooby");
		Assert.False(Find("Gooby").GetComponent<EnemyAI>().friendly);
	}

	[Fact]
	public void LiftRidesUpAndBack()
	{
		Start(1);
		Host.Run("touch CollisionCylinder Lift");
		Host.Wait(5);
		// After 5 s the lift must be up at 5.25. A second touch then sets onPlatform for a single
		// step only.
		Near(5.25f, Find("Lift").transform.position.y, 0.05f);
		Host.Wait(0.5f);
		Host.Run("touch CollisionCylinder Lift");
		Assert.True(Controller.onPlatform);
		Host.Wait(0.02f);
		Assert.False(Controller.onPlatform);
		Host.Wait(5);
		Assert.Equal(0.25f, Find("Lift").transform.position.y);
	}

	[Fact]
	public void CrateFallsAfterThePlayersTouchAndGoesBackOnAFall()
	{
		Start(1);
		var crate = Find("Crate").rigidbody;
		// A touch by the hand alone must not start the drop. After the player's touch the crate
		// stays kinematic for at least 0.2 s and is free by 0.3 s.
		Host.Run("touch Right Hand Crate");
		Host.Run("touch CollisionCylinder Crate");
		Host.Wait(0.2f);
		Assert.True(crate.isKinematic);
		Host.Wait(0.1f);
		Assert.False(crate.isKinematic);
		Host.Wait(1);
		Near(0.5f, crate.transform.position.y);
		// Holding a for 5 s must send the crate back, kinematic, to (6, 2.5, 17.5). The attack's
		// touch then frees it and pushes it toward +x.
		Host.Run("hold a");
		Host.Wait(5);
		Assert.True(crate.isKinematic);
		Assert.Equal(new Vector3(6, 2.5f, 17.5f), crate.transform.position);
		Host.Run("click 900 300");
		Host.Run("touch AttackSphere Crate");
		Assert.False(crate.isKinematic);
		Host.Wait(0.02f);
		Assert.True(crate.velocity.x > 0);
	}

	[Fact]
	public void ExitShowsResultsAndLoadsTheNextLevel()
	{
		Start(1);
		var played = Run("touch CollisionCylinder Exit");
		Assert.Contains("EndofLevel", played);
		Assert.False(Find("Silly Fun Loop").audio.isPlaying);
		// From the touch on exit, the steps come at 1.1, 2.1, 3.1, 4.1 and 11.1 s: face, results,
		// enemy percent, token icon, then level 2.
		Host.Wait(1.1f);
		Assert.Equal("VeryHappyFace", Find("Character").renderer.material.name);
		Assert.False(Find("Results").guiText.enabled);
		Host.Wait(1);
		Assert.True(Find("Results").guiText.enabled);
		Host.Wait(1);
		Assert.Equal("0%", Find("EnemyPercent").guiText.text);
		Assert.False(Find("TokenPercent").guiText.enabled);
		Host.Wait(1);
		Assert.True(Find("TokensIcon").guiTexture.enabled);
		Host.Wait(7);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void ContinueRestartsTheLevelWithHalfTheTokens()
	{
		Start(1);
		// This is the last life with 5 tokens and 1 health, so one hit brings up the continue
		// prompt with a countdown from 10.
		LivesGUI.lives = 1;
		TokenGUI.totalTokens = 5;
		Controller.health = 1;
		Host.Run("touch CollisionCylinder Bird");
		Host.Wait(0.1f);
		Assert.True(Find("Click here").guiText.enabled);
		Assert.Equal("10", Find("Countdown").guiText.text);
		Host.Run("click 480 300");
		// A click at the screen's centre must restore 3 lives and halve the total tokens, rounding
		// down from 5 to 2. It also clears the level's tokens and reloads level 1.
		Assert.Equal((3, 2, 0), (LivesGUI.lives, TokenGUI.totalTokens, TokenGUI.tokens));
		Assert.Equal(1, Application.loadedLevel);
		Assert.False(Find("Continue").guiText.enabled);
	}
}

public class CreditsJobs
{
	[Fact]
	public void CreditsFadeDropThingsAndADeathShowsNoPrompt()
	{
		Start(3);
		// At 1.5 s the first title's alpha must be halfway, at 0.5. At 5.1 s the highest dropped
		// clone must be near y = 15.
		Host.Wait(1.4f);
		Near(0.5f, Find("Body 1 Title").guiText.material.color.a);
		Host.Wait(3.6f);
		var dropped = Object.FindObjectsOfType(typeof(Rigidbody)).Cast<Rigidbody>().Where(b => b.name.EndsWith("(Clone)")).OrderBy(b => b.transform.position.y).Last();
		Near(15, dropped.transform.position.y, 0.2f);
		// Whatever fell must be either a crate that spins or an enemy that is friendly.
		Assert.True(dropped.name == "Crate(Clone)" ? dropped.angularVelocity != Vector3.zero : dropped.GetComponent<EnemyAI>().friendly);
		LivesGUI.lives = 1;
		Controller.health = 1;
		// With the last life and 1 health, 4 s of holding a must cost that life. No continue
		// prompt may show.
		Host.Run("hold a");
		Host.Wait(4);
		Assert.Equal(0, LivesGUI.lives);
		Assert.False(Find("Continue").guiText.enabled);
	}

	[Fact]
	public void FinalExitHoldsTheCreditsAndReturnsToTheTitle()
	{
		Start(3);
		Host.Run("touch CollisionCylinder Exit");
		Host.Wait(5);
		// 5 s after the exit, the credits timer must be held at exactly 51. A further 5.1 s must
		// bring back the title scene.
		Assert.Equal(51f, Find("Main Camera").GetComponent<Credits>().timer);
		Assert.DoesNotContain(Find("Body 2").GetComponentsInChildren<GUIText>(), t => t.enabled);
		Assert.Equal(("100%", "100%"), (Find("EnemyPercent").guiText.text, Find("TokenPercent").guiText.text));
		Host.Wait(5.1f);
		Assert.Equal(0, Application.loadedLevel);
	}
}
