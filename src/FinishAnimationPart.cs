/*
 * Confetti piece with a random hue, integer speed 1500–3999 and angle 20–69 degrees, mirrored by
 * dir; each frame it moves along that line and spins against dir, and it becomes removable after 2
 * seconds.
 */
using UnityEngine.UI;
using UnityEngine;

public class FinishAnimationPart : IPoolable {
	float _tl;
	float _power;
	float _angle;
	int _dir;

	public override bool CanRemove() {
		return _tl < 0;
	}

	public void Init(int dir) {
		GetComponent<Image>().color = Color.HSVToRGB(Random.Range(0f, 1f), 1, 1);
		_dir = dir;
		_tl = 2f;
		_power = Random.Range(1500, 4000);
		_angle = Random.Range(20, 70) * Mathf.Deg2Rad;
	}

	void Update() {
		var t = GetComponent<RectTransform>();

		t.localPosition += new Vector3(Mathf.Cos(_angle) * _dir, Mathf.Sin(_angle), 0) * _power * Time.deltaTime;
		_tl -= Time.deltaTime;

		// Spin rate is speed/10 degrees per second, so a speed of 2000 turns 200 degrees a second.
		GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, GetComponent<RectTransform>().rotation.eulerAngles.z - _power / 10 * Time.deltaTime * _dir);
	}
}
