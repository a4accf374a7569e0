/*
 * Swings this object's Y rotation between -30 and 30 degrees, at a fixed 50-degree X tilt, on a
 * 12-second cycle driven by frame time.
 */
using UnityEngine;

public class BackgroundLight : MonoBehaviour {
    static float intervalLength = 12;

    float _tl;

    private void Awake() {
        _tl = 0;
    }

    private void Start() {
        UpdateTransform();
    }

    private void Update() {
        _tl += Time.deltaTime;
        if (_tl > intervalLength) {
            _tl -= intervalLength;
        }

        UpdateTransform();
    }

    void UpdateTransform() {
        float rot = -30f;

        // Folding time past the midpoint makes te rise 0→6 and fall back, so the sweep mirrors;
        // with offset 0.6 the angle holds 1.2 s at each end, and te = 3 gives -30 + 60·2.4/4.8 =
        // 0.
        float te = _tl;
        if (te > intervalLength / 2f) {
            te = intervalLength - te;
        }

        float offset = intervalLength / 2f * 0.1f;

        if (te < offset) {
            rot = -30f;
        } else if (te < intervalLength / 2f - offset) {
            rot = -30f + 60f * (te - offset) / (intervalLength / 2f - offset * 2f);
        } else {
            rot = 30f;
        }

        transform.rotation = Quaternion.Euler(50, rot, 0);
    }
}
