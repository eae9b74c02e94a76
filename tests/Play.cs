using System;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in's state is shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests read and do in the running game, through the host's own calls.
/// </summary>
static class Play
{
	public static string Scene { get { return Application.loadedLevelName; } }
	public static GameManager Game { get { return Get<GameManager>("Base"); } }
	public static EnemySpawner Spawner { get { return Get<EnemySpawner>("Base"); } }

	public static T Get<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	public static float Alpha(string name)
	{
		return Get<SpriteRenderer>(name).color.a;
	}

	/// <summary>
	/// A game scene loaded and its scripts started.
	/// </summary>
	public static void StartGame(string scene)
	{
		Host.Start(scene);
		Host.Wait(0.05f);
	}

	public static void SpeedTimes4()
	{
		Host.Click("Speed");
		Host.Click("Speed");
	}

	/// <summary>
	/// Runs frames until done, for at most the given seconds of real time; tells whether it got done.
	/// </summary>
	public static bool Until(Func<bool> done, float seconds)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!done()) {
			if (watch.Elapsed.TotalSeconds > seconds) {
				return false;
			}
			Host.Wait(1 / 60f);
		}
		return true;
	}

	/// <summary>
	/// The scene loaded within the given seconds and its scripts started, before the player acts.
	/// </summary>
	public static bool Reach(string scene, float seconds)
	{
		bool reached = Until(() => Scene == scene, seconds);
		Host.Wait(0.05f);
		return reached;
	}

	public static void Plant(int slot, string kind, float mana)
	{
		Game.currentMana = mana;
		Host.Click("Slot" + slot);
		Host.Click("Slot" + slot + " " + kind);
	}

	/// <summary>
	/// An enemy of the first kind, spawned by the spawner from a spawn point moved to x.
	/// </summary>
	public static Enemy SpawnEnemy(float x)
	{
		Spawner.spawnPoints[0].transform.position = new Vector3(x, 0, 0);
		Call(Spawner, "SpawnEnemy", 0, 0);
		return ((GameObject)Game.enemies[Game.enemies.Count - 1]).GetComponent<Enemy>();
	}

	public static object Private(object target, string field)
	{
		return target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
	}

	public static object Call(object target, string method, params object[] args)
	{
		return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
	}
}
