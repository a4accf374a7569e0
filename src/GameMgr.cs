/*
 * Runs one level made of three mazes stacked 36 units apart vertically. Init picks the palette and
 * sets up the mazes, HandleDelta forwards input to the current maze, and Update starts
 * FinishSubLevel once that maze stops being active. FinishSubLevel may award a perfect bonus, then
 * either moves down to the next maze through SubLevelTransition or, after the third maze, plays
 * the finish sequence. _isInTransition blocks input and repeated triggering while these coroutines
 * run, and _isActive turns off when the level ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameMgr : MonoBehaviour {
	/// <summary>
	/// Each row is a palette; Init reads column 0 as maze colour, 1 as background and 2 as ball
	/// colour.
	/// </summary>
	public static Color[,] mapColors = new Color[,] {
		{ new Color(49 / 255.0f, 56 / 255.0f, 255 / 255.0f), new Color(148 / 255.0f, 157 / 255.0f, 1), new Color(1, 1 / 255.0f * 168, 0) },
		{ new Color(1, 49 / 255.0f, 64 / 255.0f), new Color(1, 148 / 255.0f, 179 / 255.0f), new Color(231 / 255.0f, 1, 0) },
		{ new Color(169 / 255.0f, 49 / 255.0f, 255 / 255.0f), new Color(195 / 255.0f, 148 / 255.0f, 1), new Color(192 / 255.0f, 1, 0) },
		{ new Color(40 / 255.0f, 180 / 255.0f, 56 / 255.0f), new Color(130 / 255.0f, 207 / 255.0f, 148 / 255.0f), new Color(1, 184 / 255.0f, 0) },
		{ new Color(1, 49 / 255.0f, 228 / 255.0f), new Color(1, 148 / 255.0f, 1), new Color(192 / 255.0f, 1, 0) },
		{ new Color(180 / 255.0f, 124 / 255.0f, 40 / 255.0f), new Color(207 / 255.0f, 197 / 255.0f, 130 / 255.0f), new Color(1, 0, 3 / 255.0f) },
	};

	bool _isActive;
	bool _isStarted;
	bool _isInTransition;

	public LevelMgr levelMgr;
	public Maze[] mazes;
	/// <summary>
	/// Index of the maze being played; its area is centred at y = -36 * _curMaze.
	/// </summary>
	int _curMaze;
	public GameObject keeper;
	public GameObject background;
    public Pool ballsPool;
    public UIMgr uiMgr;
	public ScoreIncrementDisplayMgr scoreIncrementDisplayMgr;
	public UnityEngine.UI.Text additionalBallsOutput;
	public GameObject continueButton;
	public FinishAnimationMgr finishAnimationMgr;

	public static Color mazeColor;
	public static Color ballColor;

	private void Awake() {
		_isActive = false;
	}

	public void Init() {
		scoreIncrementDisplayMgr.Init();
        ballsPool.Init();
		_isActive = true;
		_isStarted = false;
		_isInTransition = false;
		levelMgr.Init();
		// The palette row is ((level - 1) / 5) mod 6, so levels 1–5 use row 0, 6–10 use row 1, and
		// level 31 wraps back to row 0.
		background.GetComponent<MeshRenderer>().material.color = mapColors[((levelMgr.GetLevel() - 1) / 5) % mapColors.GetLength(0), 1];
		mazeColor = mapColors[((levelMgr.GetLevel() - 1) / 5) % mapColors.GetLength(0), 0];
		ballColor = mapColors[((levelMgr.GetLevel() - 1) / 5) % mapColors.GetLength(0), 2];
		// Only the first maze gets balls and an X rotation of 0; the other two start at 90.
		for (int i = 0; i < 3; ++i) {
			mazes[i].Init(levelMgr.GetLevel(), i);
			if (i == 0) {
				mazes[i].GenerateBalls();
				mazes[i].SetTargetXRotation(0, true);
			} else {
				mazes[i].SetTargetXRotation(90, true);
			}
		}
		_curMaze = 0;

		keeper.gameObject.SetActive(true);
		keeper.transform.position = new Vector3(0, -36 * _curMaze, 0);

		Camera mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

		// The camera sits 5 units above and 60 units in front of the current maze's centre.
		mainCamera.transform.position = new Vector3(0, 5 + -36 * _curMaze, -60);
	}

	public void HandleDelta(float delta) {
		// The first delta of a round marks the game as started, even before the active check.
		if (!_isStarted) {
			_isStarted = true;
			VoodooSauce.OnGameStarted();
		}

		if (_isActive && !_isInTransition) {
			mazes[_curMaze].HandleDelta(delta);
		}
	}

    public void Update() {
		if (!_isActive || _isInTransition) {
			return;
		}

		// StartCoroutine runs FinishSubLevel up to its first yield immediately, so _isInTransition
		// is set before the next Update and only one coroutine starts.
		if (!mazes[_curMaze].IsActive()) { 
			StartCoroutine(FinishSubLevel());
		}
    }

	IEnumerator FinishSubLevel() {
		_isInTransition = true;
		yield return new WaitForSeconds(0.26f);
		// Clearing the flag here does not reopen input, because SubLevelTransition sets it again
		// in this same frame before its first yield.
		_isInTransition = false;

		CheckPerfect();

		VoodooSauce.TrackCustomEvent("Sublevel passed");
		levelMgr.IncProgress();
		// Progress 3 means all three mazes are done.
		if (levelMgr.GetProgress() == 3) {
			_isActive = false;
			StartCoroutine(ShowFinishMenu());
			keeper.gameObject.SetActive(false);
			yield break;
		}
		StartCoroutine(SubLevelTransition());
	}

	void CheckPerfect() {
		bool isPerfect = true;

		foreach (var ball in ballsPool.used) {
			// A ball still above 20 units below the maze centre (above y = -56 for maze 1) spoils
			// the perfect bonus.
			if (ball.transform.position.y > -36 * _curMaze - 20) {
				isPerfect = false;
			}
		}

		// Levels below 10 get a longer window: level 1 gives 2.8, level 5 gives 2.0, level 9 gives
		// 1.2, and level 10 and above give 1.
		float blocksMultiplier = 1f;
		if (levelMgr.GetLevel() < 10) {
			blocksMultiplier += 2 - 0.2f * levelMgr.GetLevel();
		}

		// The bonus needs every ball down and this window, measured from the first ball's time,
		// not yet expired.
		if (isPerfect && mazes[_curMaze].GetFirstBallTime() + blocksMultiplier * mazes[_curMaze].GetPerfectMultiplier() + 0.25f > Time.time) {
			// With group = (level - 1) / 5, the bonus is level × (100 + group × 5 × ballMult);
			// level 3 gets 300.
			int add = levelMgr.GetLevel() * (100 + (levelMgr.GetLevel() - 1) / 5 * 5 * Maze.ballMult);
			uiMgr.RenderPerfect(add);
			levelMgr.AddScore(add);
		}
	}

	IEnumerator ShowFinishMenu() {
		// Reports the best score rather than this round's score.
		Social.ReportScore(levelMgr.GetBestScore(), "lb_top_score", (bool res) => {});
		VoodooSauce.OnGameFinished(levelMgr.GetScore());
		// The level is raised before the check below, so level % 5 == 1 holds just after finishing
		// level 5, 10 and so on.
		levelMgr.IncLevel();
		finishAnimationMgr.Init();
		yield return new WaitForSeconds(1.5f);
		GameObject.FindGameObjectWithTag("GameSystem").GetComponent<GameSystem>().FinishGame(true);

		if ((levelMgr.GetLevel() % 5) != 1) {
			additionalBallsOutput.gameObject.SetActive(false);
			continueButton.gameObject.SetActive(true);
		} else {
			continueButton.gameObject.SetActive(false);
			additionalBallsOutput.gameObject.SetActive(true);
			float t = 0;
			while (t < 0.5f) {
				// Font size grows 0→230 over 0.4 s, then shrinks to 200 over 0.1 s; t = 0.2 gives
				// 115 and t = 0.45 gives 215.
				additionalBallsOutput.fontSize = Mathf.RoundToInt((t < 0.4f) ? (t / 0.4f * 230) : (230 - (t - 0.4f) / 0.1f * 30));
				yield return null;
				t += Time.deltaTime;
			}
			additionalBallsOutput.fontSize = 200;

			yield return new WaitForSeconds(1.3f);
			continueButton.gameObject.SetActive(true);
		}
	}

	IEnumerator SubLevelTransition() {
		_isInTransition = true;

		Camera mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

		// Takes a separate list of the used balls after CleanBalls, so later loops do not read the
		// pool directly.
		var balls = new List<Ball>();
		mazes[_curMaze].CleanBalls();
		foreach (Ball ball in ballsPool.used) {
			balls.Add(ball);
		}

		// The finished maze's collider stays off during the move and is turned back on before the
		// next maze starts.
		mazes[_curMaze].TurnCollider(false);

		yield return new WaitForSeconds(0.2f);

		mazes[_curMaze].SetTargetXRotation(-90f, false);

		{
			float t = 0;
			while (t < 0.6f) {
				foreach (var ball in balls) {
					// Balls more than 8 units above the next maze centre move toward a point 7
					// units above it at 60 units per second; lower balls are left alone.
					if (ball.transform.position.y > -36 * (_curMaze + 1) + 8) {
						ball.transform.position = Vector3.MoveTowards(ball.transform.position, new Vector3(0, -36 * (_curMaze + 1) + 7, 0), Time.deltaTime * 2 * 30);
					}
				}
				
				// The camera slides down 36 units linearly over 0.6 seconds.
				mainCamera.transform.position = new Vector3(0, 5 + -36 * _curMaze - 36 * t / 0.6f, -60);

				yield return null;
				t += Time.deltaTime;
			}
		}

		mazes[_curMaze].TurnCollider(true);
		foreach (var ball in balls) {
			// Every carried-over ball is removed, so the next maze starts with only the balls from
			// its own GenerateBalls.
			ball.ForceRemove();
		}
		_curMaze += 1;

		mainCamera.transform.position = new Vector3(0, 5 + -36 * _curMaze, -60);

		keeper.transform.position = new Vector3(0, -36 * _curMaze, 0);
		keeper.gameObject.SetActive(true);

		mazes[_curMaze].GenerateBalls();
		mazes[_curMaze].SetTargetXRotation(0, false);
		_isInTransition = false;
	}
}
