/*
 * Drives the game from standard input: each line is split on spaces, Run turns it into a finger
 * position, a button click, field text or a frame count, RunFrames advances the engine by that
 * many frames, and Print writes the time, level, shown panels, active texts, maze heights and
 * angles, ball count and camera height. A line that names no command, fails to parse or names no
 * active object runs no frame and prints the usage instead.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part: loads SampleScene, runs frames of 1/60 s for each line read from standard
/// input, and prints what the screen shows after it.
/// </summary>
public static class Program {
	const string Usage = "usage: touch X Y | lift | click NAME | type NAME TEXT | wait SECONDS";

	public static void Main() {
		Engine.RegisterScene("SampleScene", SampleScene.Build);
		SceneManager.LoadScene("SampleScene");
		// This runs two frames, not one. The first has no objects and ends by building
		// SampleScene. The tagged GameSystem then differs from the null found before, so RunFrames
		// runs a second frame, in which the scene's Start and Update first run.
		RunFrames(1);
		Print();
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries))) {
				Print();
			} else {
				Console.WriteLine(Usage);
			}
		}
	}

	static bool Run(string[] words) {
		// Any command but touch lifts the finger, so a touch is held only for the frame of its own
		// line; a rejected line leaves it lifted too.
		Engine.finger = null;
		int frames = 1;
		Action inputEvents = null;
		switch (words.FirstOrDefault()) {
			case "touch" when words.Length == 3 && TryParse(words[1], out float x) && TryParse(words[2], out float y):
				Engine.finger = new Vector2(x, y);
				break;
			case "lift" when words.Length == 1:
				break;
			case "click" when words.Length == 2 && Find<Button>(words[1]) is Button button:
				inputEvents = button.onClick.Invoke;
				break;
			// Words after the name are joined with single spaces, since the split drops empty
			// entries; a name with nothing after it sets the field to empty text.
			case "type" when words.Length >= 2 && Find<InputField>(words[1]) is InputField field:
				field.text = string.Join(" ", words.Skip(2));
				break;
			case "wait" when words.Length == 2 && TryParse(words[1], out float seconds) && seconds >= 0:
				// At 60 frames per second, wait 0.5 runs 30 frames and wait 0 runs none, then
				// prints again.
				frames = Mathf.RoundToInt(seconds * 60);
				break;
			default:
				return false;
		}
		RunFrames(frames, inputEvents);
		return true;
	}

	static void RunFrames(int count, Action inputEvents = null) {
		GameObject system = GameObject.FindGameObjectWithTag("GameSystem");
		for (int i = 0; i < count; ++i) {
			Engine.RunFrame(i == 0 ? inputEvents : null);
		}
		// A scene loaded at the end of the last frame starts in the next one, as in Unity.
		if (GameObject.FindGameObjectWithTag("GameSystem") != system) {
			Engine.RunFrame();
		}
	}

	static bool TryParse(string word, out float value) {
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	static T Find<T>(string name) where T : Component {
		return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.name == name);
	}

	static void Print() {
		var gameMgr = GameObject.FindGameObjectWithTag("GameSystem").GetComponent<GameMgr>();
		var uiMgr = gameMgr.uiMgr;
		var panels = new[] { uiMgr.startMenu, uiMgr.settings1, uiMgr.settings2, uiMgr.gameMenu, uiMgr.finishMenu, uiMgr.settingsMenu, uiMgr.perfectContainer };
		Console.WriteLine($"t {Time.time:0.00} s, level {gameMgr.levelMgr.GetLevel()}, panels: {string.Join(", ", panels.Where(p => p.activeInHierarchy).Select(p => p.name))}");
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>()) {
			Console.WriteLine($"  {text.gameObject.name}: {text.text}");
		}
		Console.WriteLine("  " + string.Join(", ", gameMgr.mazes.Select(maze => $"{maze.gameObject.name} y {maze.transform.position.y:0} x {maze.transform.rotation.eulerAngles.x:0} z {maze.transform.rotation.eulerAngles.z:0}")));
		Console.WriteLine($"  balls in play {UnityEngine.Object.FindObjectsOfType<Ball>().Length}, camera y {GameObject.FindGameObjectWithTag("MainCamera").transform.position.y:0.#}");
	}
}
