/*
 * Holds the top-level home, game or finish state. Start sets up a round, the first input delta
 * moves from home to game and shows the game menu, and FinishGame switches to finish once.
 * PurchaseDelegateGS ignores every purchase callback.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;

public class PurchaseDelegateGS : IPurchaseDelegate {
	public void OnInitializeSuccess() {}
	public void OnInitializeFailure(InitializationFailureReason reason) {}
	public void OnPurchaseComplete(string productId) {
	}
	public void OnPurchaseFailure(string productId, PurchaseFailureReason reason) {
	}
}

public class GameSystem : MonoBehaviour
{
    public enum GameState {
        home,
        game,
        finish,
    }

    GameState _gameState;

    public GameMgr gameMgr;
    public UIMgr uiMgr;

	void Awake()
	{
		Application.targetFrameRate = 60;
		VoodooSauce.RegisterPurchaseDelegate(new PurchaseDelegateGS());
	}

    // Start is called before the first frame update
    void Start()
    {
		InitGame(false);
		VoodooSauce.ShowBanner(null);

        Social.localUser.Authenticate((bool success) => {});
	}
    
    void Update()
    {
    }

    public void InitGame(bool isContinue) {
        _gameState = GameState.home;
		gameMgr.Init();

        uiMgr.ShowStartMenu();

        // The state was just set to home, so this always passes 1.
        uiMgr.ToggleSettingsButton((_gameState == GameState.home)? 1 : 0);
    }

    public GameState GetGameState() {
        return _gameState;
    }

    public void HandleDelta(float delta) {
        if (_gameState == GameState.home) {
            _gameState = GameState.game;
            uiMgr.ShowGameMenu();
        }
		gameMgr.HandleDelta(delta);
    }


    public void FinishGame(bool isSuccess) {
        // Repeated calls are ignored, so the finish menu is shown once per round.
        if (_gameState == GameState.finish) {
            return;
        }

        uiMgr.ShowFinishMenu();
        _gameState = GameState.finish;
    }
}
