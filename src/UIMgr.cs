/*
 * Switches between the start, game and finish menus, opens the settings panel, plays the "perfect"
 * banner animation and keeps the touch-blocker count that TouchListener checks. Showing the start
 * menu also brings up the SDK's consent banner and cross-promotion, and showing the game menu
 * hides the cross-promotion. Opening settings raises the blocker count and fills the level field
 * through SaveSettingsButton.Init.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMgr : MonoBehaviour
{
    public GameObject startMenu;
    public GameObject gameMenu;
    public GameObject finishMenu;
    public GameObject perfectContainer;
    public GameObject settingsMenu;
    public SaveSettingsButton saveSettingsButton;
    public Text perfectHeader;
    public Text perfectAddScoreOutput;
    public GameObject settings1;
    public GameObject settings2;
    /// <summary>
    /// Touch input is allowed only while this count is zero. ShowSettings raises it.
    /// </summary>
    private int _touchActionsBlockers;
    private void Awake()
    {
        _touchActionsBlockers = 0;
        
    }
    public bool CanHandleTouchAction()
    {
        return _touchActionsBlockers == 0;
    }
    public void ShowStartMenu()
    {
        VoodooSauce.ShowGDPRBanner();
        startMenu.gameObject.SetActive(true);
        gameMenu.gameObject.SetActive(false);
        finishMenu.gameObject.SetActive(false);
        // Both callbacks lead to empty handlers, so nothing reacts to the result.
        VoodooSauce.ShowCrossPromo((asset)=>OnCrossPromoSuccess(asset), () => OnCrossPromoFail());
    }
    void OnCrossPromoSuccess(Voodoo.Sauce.Internal.CrossPromo.Models.AssetModel asset)
    {

    }
    void OnCrossPromoFail()
    {

    }
    public void ShowGameMenu()
    {
        VoodooSauce.HideCrossPromo();
        startMenu.gameObject.SetActive(false);
        gameMenu.gameObject.SetActive(true);
        finishMenu.gameObject.SetActive(false);
    }
    public void ShowFinishMenu()
    {
        startMenu.gameObject.SetActive(false);
        gameMenu.gameObject.SetActive(false);
        finishMenu.gameObject.SetActive(true);
    }
    public void RenderPerfect(int score)
    {
        perfectAddScoreOutput.text = "+"+score;
        // Each call starts its own coroutine, so calls that overlap animate the same objects at
        // the same time.
        StartCoroutine(AnimatePerfect());
    }
    IEnumerator AnimatePerfect()
    {
        perfectContainer.gameObject.SetActive(true);
        // t grows by 0.8 per second, so the banner lasts about 1.25 s, rises from y -600 to -200,
        // fades in up to t=0.2 and fades out after t=0.8.
        for (float t=0;t<1;t+=Time.deltaTime*0.8f)
        {
            perfectContainer.GetComponent<RectTransform>().localPosition = new Vector3(0, -600+t * 400);
            Color color = new Color(1,1,1);
            if (t < 0.2f) color = new Color(1, 1, 1, t * 5);
            if (t > 0.8f) color = new Color(1, 1, 1, 1 - 5 * (t - 0.8f));
            perfectHeader.color = color;
            perfectAddScoreOutput.color = color;
            yield return null;
        }
        perfectContainer.gameObject.SetActive(false);
    }
    public void ShowSettings()
    {
        _touchActionsBlockers++;
        settingsMenu.gameObject.SetActive(true);
        saveSettingsButton.Init();
    }
    /// <summary>
    /// Option 1 shows only settings1 and option 2 shows only settings2. Any other value flips both,
    /// which swaps them when exactly one is active. SettingsOptionButton passes 0.
    /// </summary>
    public void ToggleSettingsButton(int option)
    {
        if (option == 1)
        {
            settings1.gameObject.SetActive(true);
            settings2.gameObject.SetActive(false);
        }
        else if(option==2)
        {
            settings1.gameObject.SetActive(false);
            settings2.gameObject.SetActive(true);
        }
        else
        {
            settings1.gameObject.SetActive(!settings1.gameObject.activeSelf);
            settings2.gameObject.SetActive(!settings2.gameObject.activeSelf);
        }
    }
}
