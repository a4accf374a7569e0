using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One upright maze: builds the level's walls from MazeGraph, holds its balls and turns with the
/// finger. A ball has left once it is farther from the centre than any wall.
/// </summary>
public class Maze : MonoBehaviour {
	/// <summary>
	/// The balls added to each maze for every five levels passed.
	/// </summary>
	public static int ballMult = 5;

	public Pool ballsPool;
	public LevelMgr levelMgr;
	public ScoreIncrementDisplayMgr scoreIncrementDisplayMgr;
	public GameObject block;

	int _level;
	float _xRotation;
	float _targetXRotation;
	float _zRotation;
	float _escapeRadius;
	float _firstBallTime;
	int _ballsGenerated;
	List<Ball> _balls = new List<Ball>();
	List<GameObject> _walls = new List<GameObject>();

	public void Init(int level, int index) {
		_level = level;
		_balls.Clear();
		foreach (var wall in _walls) {
			Destroy(wall);
		}
		_walls.Clear();
		transform.position = new Vector3(0, -36 * index, 0);
		_xRotation = _targetXRotation = _zRotation = 0;
		transform.rotation = Quaternion.Euler(0, 0, 0);

		// Levels 1 and 2 are round, odd levels square, and the even ones alternate between
		// triangular (4, 8, ...) and hexagonal (6, 10, ...). Mazes grow until level + index is 30.
		var graph = new MazeGraph();
		int d = Mathf.Min(level + index, 30);
		List<BuildCommand> commands;
		if (level <= 2) {
			commands = graph.GenerateBasic(3 + d / 5, 8 + d / 3, false, 4 + d, d >= 5);
		} else if (level % 2 == 1) {
			commands = graph.GenerateSquare(7 + d / 4, 3, false, 6 + d / 2, d >= 5);
		} else if (level % 4 == 0) {
			commands = graph.GenerateTriangle(7 + d / 5, false, 6 + d / 2, d >= 6);
		} else {
			commands = graph.GenerateHexa(7 + d / 5, false, 6 + d / 2, d >= 6);
		}

		_escapeRadius = 0;
		foreach (var command in commands) {
			if (command.type == 1) {
				// An arc ending below its start runs on past 360; it is built of pieces of at most
				// 10 degrees.
				float angle2 = (command.angle2 < command.angle1) ? command.angle2 + 360 : command.angle2;
				int pieces = Mathf.CeilToInt((angle2 - command.angle1) / 10);
				for (int i = 0; i < pieces; ++i) {
					BuildWall(Polar(command.radius, command.angle1 + (angle2 - command.angle1) * i / pieces),
						Polar(command.radius, command.angle1 + (angle2 - command.angle1) * (i + 1) / pieces));
				}
			} else if (command.type == 2) {
				BuildWall(Polar(command.radius1, command.angle), Polar(command.radius2, command.angle));
			} else {
				BuildWall(command.point1, command.point2);
			}
		}
	}

	static Vector2 Polar(float radius, float angle) {
		return new Vector2(radius * Mathf.Cos(angle * Mathf.Deg2Rad), radius * Mathf.Sin(angle * Mathf.Deg2Rad));
	}

	void BuildWall(Vector2 point1, Vector2 point2) {
		GameObject wall = Instantiate(block, transform);
		wall.SetActive(true);
		Vector2 dir = point2 - point1;
		wall.transform.localPosition = (point1 + point2) / 2;
		wall.transform.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
		wall.transform.localScale = new Vector3(dir.magnitude, 0.4f, 2);
		wall.GetComponent<MeshRenderer>().material.color = GameMgr.mazeColor;
		_walls.Add(wall);
		_escapeRadius = Mathf.Max(_escapeRadius, Mathf.Max(point1.magnitude, point2.magnitude));
	}

	public void GenerateBalls() {
		_firstBallTime = -1;
		_ballsGenerated = 0;
		for (int i = 0; i < 10 + (_level - 1) / 5 * ballMult; ++i) {
			// The pool may run out; the maze then plays with fewer balls.
			var ball = ballsPool.GetPart() as Ball;
			if (ball == null) {
				break;
			}
			ball.Init();
			ball.SetColor(GameMgr.ballColor);
			ball.transform.position = transform.position + (Vector3)Polar(Random.Range(0f, 2f), Random.Range(0f, 360f));
			_balls.Add(ball);
			_ballsGenerated++;
		}
	}

	void Update() {
		_xRotation = Mathf.MoveTowards(_xRotation, _targetXRotation, 200 * Time.deltaTime);
		transform.rotation = Quaternion.Euler(_xRotation, 0, _zRotation);

		foreach (var ball in _balls.FindAll(b => (b.transform.position - transform.position).magnitude > _escapeRadius)) {
			if (_firstBallTime < 0) {
				_firstBallTime = Time.time;
			}
			levelMgr.AddScore(_level);
			scoreIncrementDisplayMgr.AddIncrement(_level);
			_balls.Remove(ball);
		}
	}

	/// <summary>
	/// True while a ball is still inside.
	/// </summary>
	public bool IsActive() {
		return _balls.Count > 0;
	}

	/// <summary>
	/// delta is the angle in radians that the finger swept; the maze follows it.
	/// </summary>
	public void HandleDelta(float delta) {
		_zRotation += delta * Mathf.Rad2Deg;
	}

	public void SetTargetXRotation(float angle, bool immediate) {
		_targetXRotation = angle;
		if (immediate) {
			_xRotation = angle;
		}
	}

	public void TurnCollider(bool on) {
		foreach (var wall in _walls) {
			wall.GetComponent<BoxCollider>().enabled = on;
		}
	}

	public void CleanBalls() {
		foreach (var ball in _balls) {
			ball.ForceRemove();
		}
		_balls.Clear();
	}

	public float GetFirstBallTime() {
		return _firstBallTime;
	}

	/// <summary>
	/// 0.05 s of the perfect window for each ball generated.
	/// </summary>
	public float GetPerfectMultiplier() {
		return 0.05f * _ballsGenerated;
	}
}
