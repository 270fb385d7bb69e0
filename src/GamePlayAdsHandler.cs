/*
 * Shows or removes AdMob ads as the game state changes. OnGUI compares the stored state with
 * CurrentGameData on each call. On a change, GameStateTransition loads a bottom banner when
 * paused, an interstitial at the finish animation, and removes ads otherwise.
 */
using UnityEngine;

public class GamePlayAdsHandler : MonoBehaviour {
	private AdmobHandler admobHandler;
	public CurrentGameData currentGameData;
	public GameFinishedMenu gameFinishedMenu;
	public GameState currentGameState;
	
	public static int screenAdOffset = 0;
	
	// Use this for initialization
	void Start ()
	{	
		currentGameState = GameState.LoadingLevel;
		admobHandler = FindObjectOfType(typeof(AdmobHandler)) as AdmobHandler;
		admobHandler.DestroyAd();
		screenAdOffset = 0;
	}
	
	void OnGUI () {	
		if(currentGameState != currentGameData.gameState)
		{
			GameStateTransition(currentGameState, currentGameData.gameState);
		}
	}
	
	public void GameStateTransition(GameState lastGameState, GameState newGameState) {
		currentGameState = newGameState;
		
		if(newGameState == GameState.Paused) {
			admobHandler.LoadAdBanner(AdmobAd.BannerAdType.SmartBanner, AdmobAd.AdLayout.Bottom);
			// The offset and the PauseMenu flag are set with the banner; the last branch resets
			// the offset to 0.
			screenAdOffset = 68;
			PauseMenu.needToUpdateGUI = true;
		} else if(newGameState == GameState.FinishAnimation) {
			admobHandler.LoadAdInterstitial();
		} else {
			if(admobHandler != null)
				admobHandler.DestroyAd();
			screenAdOffset = 0;
		}
	}
}
