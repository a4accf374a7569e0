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
        // Adds to what is still to show, so the increments of each 0.025 s window appear as their
        // sum.
        _toAdd += value;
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
