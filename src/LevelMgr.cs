using UnityEngine;

/// <summary>
/// Keeps the level, the progress through its three mazes, and the score. The level and the best
/// score are saved in PlayerPrefs.
/// </summary>
public class LevelMgr : MonoBehaviour {
	int _level;
	int _progress;
	int _score;
	int _bestScore;

	public void Init() {
		_level = PlayerPrefs.GetInt("Level", 1);
		_progress = 0;
		_score = 0;
		_bestScore = PlayerPrefs.GetInt("BestScore");
	}

	public int GetLevel() {
		return _level;
	}

	public int GetProgress() {
		return _progress;
	}

	public int GetScore() {
		return _score;
	}

	public int GetBestScore() {
		return _bestScore;
	}

	public void IncProgress() {
		_progress++;
	}

	public void AddScore(int value) {
		_score += value;
		if (_score > _bestScore) {
			_bestScore = _score;
			PlayerPrefs.SetInt("BestScore", _bestScore);
		}
	}

	public void IncLevel() {
		_level++;
		PlayerPrefs.SetInt("Level", _level);
	}
}
