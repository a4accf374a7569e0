/*
 * Turns a held mouse or touch drag into rotation steps for gameSystem.HandleDelta. A drag starts
 * only when the press hits no UI graphic. On each later frame, the change in angle around the
 * screen centre is wrapped to the shorter turn and scaled up with distance from the centre. In the
 * editor the left mouse button drives it. On a device the first touch drives it, and only while
 * `_ready` is armed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TouchListener : MonoBehaviour
{
    public GameSystem gameSystem;
    public UIMgr uiMgr;
    private bool _isTouchDown;
    private bool _ready;
    private float _lastTouchPositionX;
    private float _lastTouchPositionY;
    public GraphicRaycaster raycaster;
    public GraphicRaycaster raycasterCrossPromo;
    public EventSystem eventSystem;
    private void Awake()
    {
        _isTouchDown = false;
        _ready = false;
    }
    void HandlePoint(float px, float py)
    {
        if(!_isTouchDown)
        {
            PointerEventData pointerEventData = new PointerEventData(eventSystem);
            pointerEventData.position = new Vector3(px, py, -1.0f);
            //Create a list of Raycast Results
            List<RaycastResult> results = new List<RaycastResult>();
            raycaster.Raycast(pointerEventData, results);
            List<RaycastResult> results2 = new List<RaycastResult>();
            raycasterCrossPromo.Raycast(pointerEventData, results2);
            // The UI check runs only when a drag starts, so a drag that begins off the UI can keep
            // going over it.
            if (results.Count > 0 || results2.Count>0) return;
            int count = 0;
            GraphicRaycaster[] raycasters = FindObjectsOfType<GraphicRaycaster>();
            foreach (GraphicRaycaster r in raycasters)
            {
                List<RaycastResult> results3 = new List<RaycastResult>();
                r.Raycast(pointerEventData, results3);
                count += results3.Count;
            }
            if (count > 0) return;
        }
        py -= (float)Screen.height / 2;
        px -= (float)Screen.width / 2;
        // This nudge keeps the point off the exact centre, where the angle has no meaning.
        if (Mathf.Abs(px) < 0.1f && Mathf.Abs(py) < 0.1f)
        {
            px = 0.1f;
            py = 0.1f;
        }
        if (_isTouchDown)
        {
            // Atan2(x, y) measures each angle from the upward axis, using positions relative to
            // the screen centre.
            float a = Mathf.Atan2(_lastTouchPositionX, _lastTouchPositionY);
            float b = Mathf.Atan2(px, py);
            float delta = a - b; 
            // These two steps wrap delta to the shorter turn. For example, a=3.0 and b=-3.0 give
            // 6.0, and the second check changes that to about -0.28.
            if (Mathf.Abs(delta) > Mathf.Abs(2 * Mathf.PI + delta)) delta = 2 * Mathf.PI + delta;
            if (Mathf.Abs(delta) > Mathf.Abs(-2 * Mathf.PI + delta)) delta = -2 * Mathf.PI + delta;
            // R is the distance from the centre in half-screen-heights, so a point half a screen
            // height away gives R=1 and multiplies delta by 4.
            float R = Mathf.Sqrt(px * px + py * py) / ((float)Screen.height/2);
            gameSystem.HandleDelta(delta*(1+R*3));
        }
        else
        {
            _isTouchDown = true;
        }
        _lastTouchPositionX = px;
        _lastTouchPositionY = py;
    }
    void Update()
    {
        if(Application.isEditor)
        {
            if (Input.GetMouseButton(0) && uiMgr.CanHandleTouchAction())
            {
                HandlePoint(Input.mousePosition.x, Input.mousePosition.y);
            }
            else _isTouchDown = false;
        }    
        else
        {
            // Arming needs the home state with no finger down, so a touch held from earlier cannot
            // start a drag.
            if(gameSystem.GetGameState() == GameSystem.GameState.home && uiMgr.CanHandleTouchAction() && Input.touchCount==0)
            {
                _ready = true;
            }
            if (gameSystem.GetGameState() == GameSystem.GameState.finish || !uiMgr.CanHandleTouchAction()) _ready = false;
            if (Input.touchCount>0 && _ready)
            {
                HandlePoint(Input.touches[0].position.x, Input.touches[0].position.y);
            }
            else _isTouchDown = false;
        }
    }

}
