using UnityEngine;
using UnityEngine.UI;

public class SettingsButton : MonoBehaviour
{
    public UIMgr uiMgr;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(HandleClick);
    }

    /// <summary>
    /// Opening settings also raises UIMgr's touch-blocker count, which halts steering.
    /// </summary>
    void HandleClick()
    {
        uiMgr.ShowSettings();
    }
}
