// The rules that the jobs rest on, through the example's scenes and host.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class CrossSectionRules
{
	[Fact]
	public void CubeCutGivesAClosedOutlineAndItsAreaAndNothingWhenMissedOrFar()
	{
		Start(1);
		var crate = Find("Crate").GetComponent<CrossSectionRenderer>();
		var lines = Field<List<CrossSectionRenderer.Line>>(crate, "LinesArray");
		var ends = lines.SelectMany(l => new[] { l.PointA, l.PointB }).ToList();
		Assert.NotEmpty(ends);
		// An endpoint shared by exactly two segments, counting itself once, has one partner, so
		// the outline is closed with no loose ends or branches.
		Assert.All(ends, e => Assert.Equal(2, ends.Count(o => o == e)));
		var fill = Field<List<Vector2>>(crate, "crossSectionPoints");
		float area = 0;
		// Fill points are read as triples of triangle corners. Each triangle adds half the
		// absolute cross product of its edges, e.g. (0,0),(1,0),(0,1) gives |1·1−0·0|/2 = 0.5.
		// Points left over after the last full triple are skipped.
		for (int i = 0; i + 2 < fill.Count; i += 3)
			area += Mathf.Abs((fill[i + 1].x - fill[i].x) * (fill[i + 2].y - fill[i].y) - (fill[i + 2].x - fill[i].x) * (fill[i + 1].y - fill[i].y)) / 2;
		Near(1, area, 0.03f);
		Host.Run("hold w");
		Host.Wait(1);
		// The same list instance is checked after the move, so the renderer must empty this list
		// rather than swap in a new one.
		Assert.Empty(lines);
		Host.Run("release w");
		// After the crate is pushed 30 along x, half a second of s must leave crossSectionDepth
		// between 17 and 18 and still no outline.
		crate.transform.position += new Vector3(30, 0, 0);
		Host.Run("hold s");
		Host.Wait(0.5f);
		Assert.InRange(CrossSectionRenderer.crossSectionDepth, 17f, 18f);
		Assert.Empty(lines);
	}
}

public class ScoreRules
{
	[Fact]
	public void PercentagesAreWholeWithNothingToCountAndTruncate()
	{
		Start(3);
		// With Start(3) every count is empty, and all four figures must come out as 100.
		Assert.Equal((100, 100, 100, 100), (EnemyAI.Percent(), TokenGUI.Percent(), EnemyAI.FinalPercent(), TokenGUI.FinalPercent()));
		Start(1);
		Host.Run("touch CollisionCylinder Token");
		Host.Wait(3);
		Host.Run("touch CollisionCylinder Token");
		Host.Start(2);
		Host.Wait(0.1f);
		// 66 rather than 67 shows the final figure is cut down, not rounded, e.g. two thirds gives
		// 66.67 and becomes 66.
		Assert.Equal(66, TokenGUI.FinalPercent());
	}
}

public class EnemyRules
{
	[Fact]
	public void BossIgnoresHitsForTwoSecondsAndSplitsOnItsLastLife()
	{
		Start(2);
		var boss = Find("Gooby");
		boss.SendMessage("BossHurt", Vector3.up);
		// The second hit comes inside the two-second window, so the scale reflects a single
		// counted hit.
		boss.SendMessage("BossHurt", Vector3.up);
		Assert.Equal(1.8f, boss.transform.localScale.x, 4);
		Host.Run("click 900 300");
		Host.Run("touch AttackSphere Gooby(Clone)");
		Host.Wait(2.02f);
		boss.SendMessage("BossHurt", Vector3.up);
		// After 2.02 s a hit counts again and scales by the same factor, 1.8 × 0.9 = 1.62.
		Assert.Equal(1.62f, boss.transform.localScale.x, 4);
		Host.Wait(0.02f);
		// The converted child still counts once its sibling has started: 1 of the level's 3.
		Assert.Equal(33, EnemyAI.Percent());
		Host.Wait(2.02f);
		boss.SendMessage("BossHurt", Vector3.up);
		// The hit on the last life must print boom within one 0.02 step.
		Assert.Contains("boom", Run("wait 0.02"));
		Assert.Null(Find("Gooby"));
		Assert.Equal(5, GameObject.FindGameObjectsWithTag("Foe").Count(g => g.name == "Gooby(Clone)"));
		Assert.False(Find("Gate").rigidbody.isKinematic);
	}

	[Fact]
	public void GiantBallsRollLeftAndCannotBeBatted()
	{
		Start(2);
		var giant = Await("GiantSlimeBall(Clone)", 40);
		var x = giant.transform.position.x;
		Host.Run("click 900 300");
		Host.Run("touch AttackSphere GiantSlimeBall(Clone)");
		// The bat must leave the rigidbody velocity at zero while x has still dropped by 0.3.
		Assert.Equal(Vector3.zero, giant.rigidbody.velocity);
		Near(x - 0.3f, giant.transform.position.x, 0.03f);
	}

	[Fact]
	public void SlimeBallFlightPassesWhereThePlayerStoodAndEndsBelowTheLevel()
	{
		Start(1);
		// The position is taken before the ball exists, so the flight is checked against where the
		// player stood at launch.
		var target = Player.position;
		var ball = Await("SlimeBall(Clone)", 3).GetComponent<SlimeBall>();
		float closest = float.MaxValue;
		// 250 steps of 0.02 sample five seconds; by the end the ball must also be gone.
		for (int i = 0; i < 250; i++)
		{
			Host.Wait(0.02f);
			closest = System.Math.Min(closest, Vector3.Distance(ball.transform.position, target));
		}
		Assert.InRange(closest, 0, 0.3f);
		Assert.DoesNotContain(ball, Object.FindObjectsOfType(typeof(SlimeBall)));
	}
}

public class PlayerRules
{
	[Fact]
	public void OnlyHostileEnemiesHurtAndHandsAreNoGround()
	{
		Start(1);
		Host.Run("click 100 300");
		Host.Run("touch AttackSphere Bird");
		// The bird, struck by the attack just before, must cost no health on contact, while Gooby
		// costs one.
		Host.Run("touch CollisionCylinder Bird");
		Assert.Equal(3, Controller.health);
		Host.Run("touch CollisionCylinder Gooby");
		Assert.Equal(2, Controller.health);
		Host.Run("hold space");
		Host.Wait(0.1f);
		Find("Right Hand").transform.position = Player.position + Vector3.down;
		Assert.False(Find("Right Hand").collider.isTrigger);
		Host.Run("touch CollisionCylinder Right Hand");
		// The hand has a solid collider, yet touching it must leave the player falling.
		Assert.True(Controller.falling);
	}

	[Fact]
	public void FallHurtsEvenWhileBlinkingAndPutsThePlayerAboveItsLastGround()
	{
		Start(1);
		Host.Run("touch CollisionCylinder Gooby");
		Host.Run("hold a");
		// Gooby's touch leaves health at 2; the loop waits at most 250 × 0.02 = 5 s for the fall
		// to take one more point.
		for (int i = 0; i < 250 && Controller.health == 2; i++)
			Host.Wait(0.02f);
		Assert.Equal(1, Controller.health);
		Near(-10, Player.position.x, 0.1f);
		Near(2.5f, Player.position.y);
	}

	[Fact]
	public void ContinuePromptCountsDownToTheTitle()
	{
		Start(1);
		LivesGUI.lives = 1;
		Controller.health = 1;
		Host.Run("touch CollisionCylinder Bird");
		Host.Wait(5);
		// With one life and one health point, the countdown must still read 5 after five seconds
		// and reach Title within six more.
		Assert.Equal("5", Find("Countdown Shadow").guiText.text);
		Host.Wait(6);
		Assert.Equal("Title", Application.loadedLevelName);
	}
}
