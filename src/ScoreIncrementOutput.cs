/*
 * Shows one pooled "+value" label that rises and fades over one second. Once it is older than one
 * second, CanRemove returns true so the Pool can take it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreIncrementOutput : IPoolable
{
    private float _tl;
    private float _ox;
    public void Init(int value)
    {
        GetComponent<Text>().text = "+" + value;
        _tl = 0;
        // The int overload excludes the upper bound, so the x offset is an integer from -20 to 19.
        _ox = Random.Range(-20, 20);
        UpdData(0);
    }
    private void Update()
    {
        _tl += Time.deltaTime;
        float t = _tl;
        if (t > 1) t = 1;
        UpdData(t);
    }
    private void UpdData(float t)
    {
        // At t=0.1 the label sits at y -1110 with alpha 0.5. At t=0.9 it sits at y -790 with alpha
        // 0.5 again.
        GetComponent<RectTransform>().localPosition = new Vector3(_ox, -1150+t*400);
        Color color = new Color(1,1,1);
        if (t < 0.2f) color = new Color(1, 1, 1, t * 5);
        if (t > 0.8f) color = new Color(1,1,1,1-5*(t-0.8f));
        GetComponent<Text>().color = color;
    }
    public override bool CanRemove()
    {
        return _tl>1;
    }
}
