/*
 * Shows the current level in a text field and, on click, stores the entered level under "Level" in
 * PlayerPrefs and reloads "SampleScene".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SaveSettingsButton : MonoBehaviour
{
    public GameObject levelInput;
    public LevelMgr levelMgr;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(HandleClick);
    }
    public void Init()
    {
        levelInput.GetComponent<InputField>().text = levelMgr.GetLevel().ToString();
    }
    void HandleClick()
    {
        int lvl = 1;
        // When parsing fails, TryParse sets lvl to 0, so the range check below turns bad text into
        // level 1.
        int.TryParse(levelInput.GetComponent<InputField>().text, out lvl);
        if(lvl<1 || lvl>100000) lvl = 1;
        PlayerPrefs.SetInt("Level", lvl);
        SceneManager.LoadScene("SampleScene");
    }

}
