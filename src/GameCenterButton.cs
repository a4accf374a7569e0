using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class GameCenterButton : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(HandleClick);
    }

    void HandleClick() {
        // Opens the platform leaderboard; nothing here checks that the local user is
        // authenticated.
        Social.ShowLeaderboardUI();
    }
}
