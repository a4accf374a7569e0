using UnityEngine;
using UnityEngine.UI;

public class TouchIcon : MonoBehaviour
{
    private float t;
    // Start is called before the first frame update
    void Start()
    {
        t = 0;
        UpdatePosition();
    }

    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime;
        // t loops over 0..2 s. UpdatePosition mirrors it into a 0→1→0 ping-pong.
        if (t > 2) t -= 2;
        UpdatePosition();
    }
    private void UpdatePosition()
    {
        float t2 = t;
        if (t2 > 1) t2 = 2 - t2;
        // At t2=1 the icon sits at (500,-500). The squared term curves the path.
        GetComponent<RectTransform>().localPosition = new Vector3(200 + 300 * t2, -700 + 200 * t2 * t2, 0);
    }
}
