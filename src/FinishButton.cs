using UnityEngine;
using UnityEngine.UI;

public class FinishButton : MonoBehaviour {

    // Start is called before the first frame update
    void Start() {
        GetComponent<Button>().onClick.AddListener(HandleClick);
    }

    void HandleClick() {
        // The next game starts only in the callback, after the interstitial step has completed.
        VoodooSauce.ShowInterstitial(() => {
            GameObject.FindGameObjectWithTag("GameSystem").GetComponent<GameSystem>().InitGame(false);
        });
    }
}
