/*
 * Launches 200 pooled UI confetti pieces, 100 starting at (-800, -800) flying right and 100 at
 * (800, -800) flying left.
 */
using UnityEngine;

public class FinishAnimationMgr : MonoBehaviour {
	public Pool finishAnimationParts;

	public void Init() {
		finishAnimationParts.Init();
		for (int i = 0; i < 100; ++i) {
			var part = finishAnimationParts.GetPart() as FinishAnimationPart;

			part.GetComponent<RectTransform>().localPosition = new Vector3(-800, -800);
			part.Init(1);
		} 

		for (int i = 0; i < 100; ++i) {
			var part = finishAnimationParts.GetPart() as FinishAnimationPart;

			part.GetComponent<RectTransform>().localPosition = new Vector3(800, -800);
			part.Init(-1);
		} 
	}
}
