using UnityEngine;
using UnityEngine.UI;

public class SettingsOptionButton : MonoBehaviour
{
    public UIMgr uiMgr;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(HandleClick);
    }

    // Update is called once per frame
    void Update()
    {
    }
    void HandleClick()
    {
        // Option 0 takes UIMgr's toggle branch, which flips both settings panels.
        uiMgr.ToggleSettingsButton(0);
    }
}
