using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The tests share the stand-in's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the example does: loads SampleScene, runs frames, touches and clicks.
/// </summary>
static class Play {
	public static GameMgr Game => GameObject.FindGameObjectWithTag("GameSystem").GetComponent<GameMgr>();
	public static UIMgr UI => Game.uiMgr;
	public static LevelMgr Level => Game.levelMgr;
	public static Transform Camera => GameObject.FindGameObjectWithTag("MainCamera").transform;

	public static void Load(int level) {
		PlayerPrefs.SetInt("Level", level);
		Engine.RegisterScene("SampleScene", SampleScene.Build);
		Engine.finger = null;
		SceneManager.LoadScene("SampleScene");
		Frames(2);
	}

	public static void Frames(int count) {
		for (int i = 0; i < count; ++i) {
			Engine.RunFrame();
		}
	}

	/// <summary>
	/// Runs frames until done holds, failing after the given seconds.
	/// </summary>
	public static void Until(Func<bool> done, float seconds = 20) {
		for (int i = 0; !done(); ++i) {
			Assert.True(i < seconds * 60, "timed out");
			Engine.RunFrame();
		}
	}

	/// <summary>
	/// One frame with the finger at each point (x, y, x, y, ...), then one with none.
	/// </summary>
	public static void Drag(params float[] points) {
		for (int i = 0; i < points.Length; i += 2) {
			Engine.finger = new Vector2(points[i], points[i + 1]);
			Engine.RunFrame();
		}
		Engine.finger = null;
		Engine.RunFrame();
	}

	/// <summary>
	/// A frame in which the active button is clicked, then one more, so that a scene it reloads
	/// has started.
	/// </summary>
	public static void Click(string name) {
		Engine.RunFrame(UnityEngine.Object.FindObjectsOfType<Button>().Single(b => b.gameObject.name == name).onClick.Invoke);
		Engine.RunFrame();
	}

	public static Vector3 Angles(Maze maze) => maze.transform.rotation.eulerAngles;

	public static IEnumerable<GameObject> Walls(Maze maze) {
		return UnityEngine.Object.FindObjectsOfType<BoxCollider>().Where(c => c.transform.parent == maze.transform).Select(c => c.gameObject);
	}

	public static List<Ball> Balls() => UnityEngine.Object.FindObjectsOfType<Ball>().ToList();
}
