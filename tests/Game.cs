// Test helper: starts the example's scenes through its host and reads the scripts' state.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	/// <summary>Starts scene N with nothing held and the statics that the scripts keep across
	/// loads set back.</summary>
	public static void Start(int scene)
	{
		foreach (var key in new[] { "a", "d", "w", "s", "space", "mouse 0" })
			Input.Release(key);
		LivesGUI.lives = 3;
		TokenGUI.tokens = TokenGUI.totalTokens = TokenGUI.maxTotalTokens = 0;
		foreach (var name in new[] { "maxFoes", "maxTotalFoes", "foes", "totalFoes" })
			typeof(EnemyAI).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
		Host.Start(scene);
		Host.Wait(0.1f);
	}

	/// <summary>Runs the commands; returns the sounds and particles played, as the status lines list them.</summary>
	public static string Run(params string[] commands)
	{
		return string.Join(", ", commands.Select(c => Host.Run(c).Split(" | played: ")[1].Split(" |")[0]));
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }

	public static Transform Player { get { return Find("CollisionCylinder").transform; } }

	public static Character Controller { get { return Find("CollisionCylinder").GetComponent<Character>(); } }

	public static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	/// <summary>Waits up to the limit for the named object to appear.</summary>
	public static GameObject Await(string name, float limit)
	{
		for (float t = 0; t < limit && Find(name) == null; t += 0.02f)
			Host.Wait(0.02f);
		return Find(name);
	}

	public static void Near(float expected, float actual, float tolerance = 0.01f)
	{
		Assert.InRange(actual, expected - tolerance, expected + tolerance);
	}
}
