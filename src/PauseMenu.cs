/*
 * Draws the pause button during Playing and the pause screen during Paused, showing the level
 * badge, the score and exit, restart and continue buttons. Pausing from the button, the Escape key
 * or the app losing focus sets Time.timeScale to 0 and records the real time. Continuing adds the
 * real time spent paused to tempoEmPausa and restores the timeScale stored in CurrentGameData.
 * Exit and restart end the game and load a scene asynchronously after switching to the loading
 * state that the loader screens draw.
 */
using UnityEngine;
using System.Collections;

public class PauseMenu : MonoBehaviour {
	
	/// <summary>
	/// Set from outside; when an ad is showing, the next Paused GUI pass rebuilds the layout with
	/// the current ad offset and clears the flag.
	/// </summary>
	public static bool needToUpdateGUI = false;
	
	public CurrentGameData currentGameData;
	
	private ScreenScale screenScale;
	public System.Collections.Generic.List<Texture> numeroNivelTexture = new System.Collections.Generic.List<Texture>(new Texture[10]);
	public GUIStyle pauseButtonStyle;
	public Texture fundoPagina;
	public Texture fundoCirculoTopo;
	public Texture bolaNivelTopoImg;
	public GUIStyle pontuacaoLblStyle;
	public GUIStyle continueButtonStyle;
	public GUIStyle restartButtonStyle;
	public GUIStyle exitButtonStyle;

	/// <summary>
	/// Uses realtimeSinceStartup because it keeps advancing while timeScale is 0.
	/// </summary>
	float pauseMenuStartTime;
	
	private Rect pauseButtonArea;
	
	private Rect fundoPaginaRect;
	private Rect fundoCirculoTopoArea;
	private Rect bolaNivelTopoArea;
	private Rect numeroNivelArea;
	private Rect pontuacaoArea;
	private Rect continueButtonArea;
	private Rect restartButtonArea;
	private Rect exitButtonArea;
	
	
	void Start ()
	{
		screenScale = (ScreenScale) FindObjectOfType(typeof(ScreenScale));
		UpdateGUIValues();
	}
	
	
	private void UpdateGUIValues()
	{
		pauseButtonArea = new Rect(25, 25, 64, 64);
		
		fundoPaginaRect = new Rect((screenScale.width-fundoPagina.width)/2, (screenScale.height-fundoPagina.height)/2, fundoPagina.width, fundoPagina.height);
		fundoCirculoTopoArea = new Rect((screenScale.width-512)/2, -180, 512, 512);
		bolaNivelTopoArea = new Rect((screenScale.width-128)/2, 50, 128, 128);
		numeroNivelArea = new Rect(bolaNivelTopoArea.x-55, bolaNivelTopoArea.y-35, 128, 128);
		// The score and the button row move up by screenAdOffset. With width 1280 and no offset,
		// restart is at x 576, continue at 726 and exit at 426.
		pontuacaoArea = new Rect((screenScale.width-284)/2, 320-GamePlayAdsHandler.screenAdOffset, 284, 94);
		continueButtonArea = new Rect(((screenScale.width-128)/2)+150, screenScale.height-130 - GamePlayAdsHandler.screenAdOffset, 128, 128);
		restartButtonArea = new Rect((screenScale.width-128)/2, screenScale.height-130 - GamePlayAdsHandler.screenAdOffset, 128, 128);
		exitButtonArea = new Rect(((screenScale.width-128)/2)-150, screenScale.height-130 - GamePlayAdsHandler.screenAdOffset, 128, 128);
		
		// Every layout rebuild also limits autorotation to the two landscape orientations.
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.orientation = ScreenOrientation.AutoRotation;
	}
	
	
	void OnGUI(){
		Matrix4x4 originalCameraMatrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(screenScale.position, Quaternion.identity, screenScale.scaleVector);
		
		if(currentGameData.gameState == GameState.Paused)
		{
			if(AdmobHandler.showingAd && needToUpdateGUI)
			{
				needToUpdateGUI = false;
				UpdateGUIValues();
			}
			
			GUI.DrawTexture(fundoPaginaRect, fundoPagina);
			GUI.DrawTexture(fundoCirculoTopoArea, fundoCirculoTopo);
			GUI.DrawTexture(bolaNivelTopoArea, bolaNivelTopoImg);
			// currentGameData.nivel must be 1 to 10 to index the ten textures.
			GUI.DrawTexture(numeroNivelArea, numeroNivelTexture[currentGameData.nivel - 1]); 
			
			GUI.Label(pontuacaoArea, "" + currentGameData.pontuacao, pontuacaoLblStyle);
			
			if(GUI.Button(exitButtonArea, "", exitButtonStyle))
			{
				AudioHandler.instance.PlayMenuClick();
				currentGameData.tempoEmPausa+=(Time.realtimeSinceStartup-pauseMenuStartTime);
				currentGameData.FinishGame();
				// Time stays frozen while the menu scene loads.
				Time.timeScale = 0;
				StartCoroutine(LoadMainMenu());
			}
			if(GUI.Button(restartButtonArea, "", restartButtonStyle))
			{
				AudioHandler.instance.PlayMenuClick();
				currentGameData.tempoEmPausa+=(Time.realtimeSinceStartup-pauseMenuStartTime);
				currentGameData.FinishGame();
				// LoadLevel switches to LoadingLevel before loading, which is the state
				// InGameLevelLoader draws.
				StartCoroutine(LoadLevel());
			}
			// Same steps as unPauseGame, with a click sound first.
			if(GUI.Button(continueButtonArea, "", continueButtonStyle))
			{
				AudioHandler.instance.PlayMenuClick();
				currentGameData.SetGameState(GameState.Playing);
				AudioHandler.instance.ContinueCrowd();
				currentGameData.tempoEmPausa+=(Time.realtimeSinceStartup-pauseMenuStartTime);
				Time.timeScale = currentGameData.timeScale;
			}
		}
		else if(currentGameData.gameState == GameState.Playing)
		{
			if(GUI.Button(pauseButtonArea, "", pauseButtonStyle))
			{
				AudioHandler.instance.PlayMenuClick();
				currentGameData.SetGameState(GameState.Paused);
				AudioHandler.instance.PauseCrowd();
				Time.timeScale = 0;
				pauseMenuStartTime = Time.realtimeSinceStartup;
			}
		}
		
		GUI.matrix = originalCameraMatrix;
	}
	
	
	/// <summary>
	/// Runs on both pause and resume; only a Playing game is paused, so resuming into Paused
	/// changes nothing.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if(currentGameData.gameState == GameState.Playing)
		{
			pauseGame();
		}
	}
	
	
	void Update()
	{
		// Escape toggles between Playing and Paused, and is ignored in other states.
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			if(currentGameData.gameState == GameState.Playing)
			{
				pauseGame();
			} 
			else if(currentGameData.gameState == GameState.Paused)
			{
				unPauseGame();
			} 
		}
	}
	
	
	void pauseGame()
	{
		currentGameData.SetGameState(GameState.Paused);
		AudioHandler.instance.PauseCrowd();
		Time.timeScale = 0;
		pauseMenuStartTime = Time.realtimeSinceStartup;
	}
	
	
	void unPauseGame()
	{
		currentGameData.SetGameState(GameState.Playing);
		AudioHandler.instance.ContinueCrowd();
		currentGameData.tempoEmPausa+=(Time.realtimeSinceStartup-pauseMenuStartTime);
		Time.timeScale = currentGameData.timeScale;
	}
	
	
	IEnumerator LoadLevel()
	{
		currentGameData.SetGameState(GameState.LoadingLevel);
		AsyncOperation asyncLevelLoader =  Application.LoadLevelAsync("Jogo");
		// The coroutine resumes only when the scene load completes; nothing runs after it.
		yield return asyncLevelLoader; 
	}
	
	
	IEnumerator LoadMainMenu()
	{
		currentGameData.SetGameState(GameState.LoadingMenu);
		AsyncOperation asyncLevelLoader =  Application.LoadLevelAsync("MainMenu");
		yield return asyncLevelLoader; 
	}
}
