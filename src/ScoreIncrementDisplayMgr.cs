using UnityEngine;

public class ScoreIncrementDisplayMgr : MonoBehaviour
{
    public Pool scoreIncrementPool;
    private int _toAdd;
    private float _tl;
    public void Init()
    {
        scoreIncrementPool.Init();
        _toAdd = 0;
        _tl = 0;
    }
    public void AddIncrement(int value)
    {
        // This overwrites rather than sums, so only the latest value in each 0.025 s window
        // appears.
        _toAdd = value;
    }
    private void Update()
    {
        _tl -= Time.deltaTime;
        if (_tl<0)
        {
            if (_toAdd>0)
            {
                ScoreIncrementOutput outp = (ScoreIncrementOutput)scoreIncrementPool.GetPart();
                outp.Init(_toAdd);
                _toAdd = 0;
            }
            // At most one popup spawns every 0.025 s.
            _tl = 0.025f;
        }
    }
}
