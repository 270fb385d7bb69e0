/*
 * Draws the main menu's buttons with immediate-mode GUI and turns each press into a screen change
 * on the shared MenuScreens object, wrapped in a fade to black and back. Start finds the helper
 * objects in the scene and lays out the button rectangles in ScreenScale's virtual units, which
 * OnGUI maps onto the real screen through GUI.matrix. OnGUI draws only while Entrada is selected.
 * It runs the pending achievement check, the delayed rate prompt and the Google Play connection
 * once each. The answer to the rate prompt is written to PlayerPrefs, which Start reads to decide
 * whether to offer the prompt again.
 */
using UnityEngine;

public class DrawMainMenu : MonoBehaviour {

	public GUIStyle facebookBtnStyle;

	public GUIStyle ajudaBtnStyle;
	public GUIStyle startGameBtnStyle;
	public GUIStyle pontuacaoBtnStyle;
	public GUIStyle storeBtnStyle;
	public GUIStyle conquistasBtnStyle;
	public GUIStyle definicoesBtnStyle;

	public MenuScreens ecraMenu;
	
	private ScreenScale screenScale;
	private Achievements achievements;
	
	public GameObject gr;
    public Animator animator;

	/// <summary>
	/// Static flag set outside this class; the first GUI pass on Entrada that sees it clears it and
	/// starts the Google Play connection once.
	/// </summary>
	public static bool startingAppFirstTime;
	private bool mostrarJanelaRateGame;
	
	/// <summary>
	/// Static so MenuScreens.SetScreen can re-arm it whenever the menu returns to Entrada; starting
	/// true makes the first view run the check as well.
	/// </summary>
	public static bool checkNewAchievements = true;
	
	private Rect facebookBtnArea;

	private Rect ajudaBtnArea;
	private Rect startGameBtnArea;
	private Rect pontuacaoBtnArea;
	private Rect storeBtnArea;
	private Rect conquistasBtnArea;
	private Rect definicoesBtnArea;

	private FacebookHandler facebookHandler;
    private GooglePlayGames googlePlayGames;

	/// <summary>
	/// Only English swaps textures, so every other language keeps the Inspector backgrounds; the
	/// help and share styles are never changed. Doing this in Awake puts the swap before the first
	/// OnGUI pass.
	/// </summary>
	void Awake() {
		if(LanguageHandler.currentLanguage == LanguageHandler.Language.English) {
			startGameBtnStyle.normal.background = Resources.Load("Images/menu_icons_en/play_btn_en@2x") as Texture2D;
			startGameBtnStyle.hover.background = Resources.Load("Images/menu_icons_en/play_btn_over_en@2x") as Texture2D;
			
			pontuacaoBtnStyle.normal.background = Resources.Load("Images/menu_icons_en/highscore_btn_en@2x") as Texture2D;
			pontuacaoBtnStyle.hover.background = Resources.Load("Images/menu_icons_en/highscore_btn_over_en@2x") as Texture2D;
			
			storeBtnStyle.normal.background = Resources.Load("Images/menu_icons_en/store_btn_en@2x") as Texture2D;
			storeBtnStyle.hover.background = Resources.Load("Images/menu_icons_en/store_btn_over_en@2x") as Texture2D;
			
			conquistasBtnStyle.normal.background = Resources.Load("Images/menu_icons_en/achievements_btn_en@2x") as Texture2D;
			conquistasBtnStyle.hover.background = Resources.Load("Images/menu_icons_en/achievements_btn_over_en@2x") as Texture2D;
			
			definicoesBtnStyle.normal.background = Resources.Load("Images/menu_icons_en/settings_btn_en@2x") as Texture2D;
			definicoesBtnStyle.hover.background = Resources.Load("Images/menu_icons_en/settings_btn_over_en@2x") as Texture2D;
		}
	}

	void Start () {
		screenScale = GameObject.FindObjectOfType(typeof(ScreenScale)) as ScreenScale;

        googlePlayGames = GameObject.FindObjectOfType(typeof(GooglePlayGames)) as GooglePlayGames;

		// Must run before the rectangles below, which are all built from screenScale.width and
		// height.
		screenScale.UpdateScreenValues();
		
		// Scaled time runs at 80 percent, so the one-second Time.timeSinceLevelLoad wait in OnGUI
		// takes about 1.25 real seconds.
		Time.timeScale = 0.8f;
		
		achievements = GameObject.FindObjectOfType(typeof(Achievements)) as Achievements;
		
		facebookHandler = GameObject.FindObjectOfType(typeof(FacebookHandler)) as FacebookHandler;
		
		facebookBtnArea = new Rect(screenScale.width - 94.0f - 8.0f, 20.0f, 124.0f, 102.0f);
		
		ajudaBtnArea = new Rect(20.0f, 10.0f, 128, 128.0f);
		// Centred buttons use (width - w) / 2; with a virtual width of 1024 the 262-wide play
		// button starts at x = 381. The score and achievements buttons sit 250 units left and
		// right of that centre.
		startGameBtnArea = new Rect((screenScale.width - 262.0f ) / 2, (screenScale.height - 290.0f ) / 2 - 150.0f, 262.0f, 290.0f);
		pontuacaoBtnArea = new Rect((screenScale.width - 275.0f ) / 2 - 250.0f, (screenScale.height - 248.0f ) / 2 - 40.0f, 275.0f, 248.0f);
		// Store and settings keep their bottom edge 30 units above the bottom: y = height - 180 -
		// 30.
		storeBtnArea = new Rect((screenScale.width - 263.0f ) / 2 - 270.0f, screenScale.height - 180.0f - 30.0f, 263.0f, 180.0f);
		conquistasBtnArea = new Rect((screenScale.width - 273.0f ) / 2 + 250.0f, (screenScale.height - 248.0f ) / 2 - 40.0f, 273.0f, 248.0f);
		definicoesBtnArea = new Rect((screenScale.width - 280.0f ) / 2 + 270.0f, screenScale.height - 180.0f - 30.0f, 280.0f, 180.0f);
		
		// Uses SetScreen so the ad transition, the screen log and the re-arming of
		// checkNewAchievements also run for the first view.
		ecraMenu.SetScreen(MenuScreen.Entrada);
		
		if(GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogScreen("Menu Principal");
		}
        // Only flags the prompt; it needs a stored launch count above 6 (a missing key reads 0)
        // and MostrarEcraRate still at its default of 1.
        int numeroExecucoesJogo = PlayerPrefs.GetInt("NumeroExecucoesJogo", 0);
        if (numeroExecucoesJogo > 6 && PlayerPrefs.GetInt("MostrarEcraRate", 1) == 1) {
            mostrarJanelaRateGame = true;
        }
		AudioHandler.instance.PlayEntranceMusic();
	}
	
	void OnGUI() {
		// Translates by screenScale.position and scales by scaleVector; the old matrix is restored
		// at the end so later OnGUI scripts are unaffected.
		Matrix4x4 prevMat = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(screenScale.position, Quaternion.identity, screenScale.scaleVector);
		
		if(ecraMenu.selectedScreen == MenuScreen.Entrada) {
            // Cleared before the call because OnGUI runs several times per frame; otherwise the
            // check would repeat until the screen changes.
            if (checkNewAchievements) {
                checkNewAchievements = false;
                achievements.CheckNewAchievements();
            }
            // Clearing the flag limits the prompt to one showing per scene load; the answer
            // arrives in OnRatePopUpClose.
            if (mostrarJanelaRateGame && Time.timeSinceLevelLoad >= 1.0f) {
                AndroidRateUsPopUp popUp = AndroidRateUsPopUp.Create(LanguageHandler.Translate("AVALIAR_APP_TITULO"), LanguageHandler.Translate("AVALIAR_APP_MENSAGEM_ANDROID"), LanguageHandler.Translate("AVALIAR_APP_URL"), LanguageHandler.Translate("AVALIAR_APP_BTN_SIM"), LanguageHandler.Translate("AVALIAR_APP_BTN_MAIS_TARDE"), LanguageHandler.Translate("AVALIAR_APP_BTN_NAO"));
                popUp.addEventListener("complete", OnRatePopUpClose);
                mostrarJanelaRateGame = false;
            }

			gr.transform.position = new Vector3(0, 0, -8f);
			
			// The five navigation buttons each store their own localDefesa value (1 to 5), which
			// GRMainMenuCollider sets back to 0. The screen switch sits in the fade callback, so
			// the new screen takes over only after the fade to black.
			if(GUI.Button(startGameBtnArea, string.Empty, startGameBtnStyle)) {
                animator.SetInteger("localDefesa", 1);
				AudioHandler.instance.PlayMenuClick();
				CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.15f, () => { ecraMenu.SetScreen(MenuScreen.EscolherNivel); FadeInAfter(); } );
			}
			if(GUI.Button(pontuacaoBtnArea, string.Empty, pontuacaoBtnStyle)) {
                animator.SetInteger("localDefesa", 2);
				AudioHandler.instance.PlayMenuClick();
				CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.1f, () => { ecraMenu.SetScreen(MenuScreen.Pontuacao); FadeInAfter(); } );
			}
			if(GUI.Button(conquistasBtnArea, string.Empty, conquistasBtnStyle)) {
                animator.SetInteger("localDefesa", 3);
				AudioHandler.instance.PlayMenuClick();
				CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.1f, () => { ShowAchievements.checkNewAchievements = true; ecraMenu.SetScreen(MenuScreen.Conquistas); FadeInAfter(); } );
			}
			if(GUI.Button(storeBtnArea, string.Empty, storeBtnStyle)) {
                animator.SetInteger("localDefesa", 4);
				AudioHandler.instance.PlayMenuClick();
				CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.1f, () => { ecraMenu.SetScreen(MenuScreen.Loja); FadeInAfter(); } );
			}
			if(GUI.Button(definicoesBtnArea, string.Empty, definicoesBtnStyle)) {
                animator.SetInteger("localDefesa", 5);
				AudioHandler.instance.PlayMenuClick();
				CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.1f, () => { ecraMenu.SetScreen(MenuScreen.Definicoes); FadeInAfter(); } );
			}
			if(GUI.Button(ajudaBtnArea, string.Empty, ajudaBtnStyle)) {
				AudioHandler.instance.PlayMenuClick();
				CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.1f, () => { ecraMenu.SetScreen(MenuScreen.Ajuda); FadeInAfter(); } );
			}
			if(GUI.Button(facebookBtnArea, string.Empty, facebookBtnStyle)) {
				AudioHandler.instance.PlayMenuClick();
				facebookHandler.Feed();
			} 
			
			if(startingAppFirstTime) {
				startingAppFirstTime = false;
				Singletone<GooglePlayConnection>.instance.connect();
			}
		}
		
		GUI.matrix = prevMat;
	}
	
	private void FadeInAfter() {
		CameraFade2.StartAlphaFade(Color.black, true, 0.25f);
	}

    /// <summary>
    /// The listener is removed first so this handler runs once per popup. Rated and declined both
    /// write MostrarEcraRate = 0, which fails the check in Start from then on.
    /// </summary>
    private void OnRatePopUpClose(CEvent e) {
        (e.dispatcher as AndroidRateUsPopUp).removeEventListener("complete", OnRatePopUpClose);

        switch ((AndroidDialogResult)e.data) {
            case AndroidDialogResult.RATED:
                PlayerPrefs.SetInt("MostrarEcraRate", 0);
                PlayerPrefs.Save();
                AndroidNative.showMessage(LanguageHandler.Translate("AVALIAR_APP_OBRIGADO_TITULO"), LanguageHandler.Translate("AVALIAR_APP_OBRIGADO_MENSAGEM"));
                break;
            case AndroidDialogResult.REMIND:
                // Resetting the count to 3 puts it below the above-6 test in Start, so the prompt
                // stays hidden until the stored count is above 6 again.
                PlayerPrefs.SetInt("NumeroExecucoesJogo", 3);
                PlayerPrefs.Save();
                break;
            case AndroidDialogResult.DECLINED:
                PlayerPrefs.SetInt("MostrarEcraRate", 0);
                PlayerPrefs.Save();
                break;
        }
    }
}
