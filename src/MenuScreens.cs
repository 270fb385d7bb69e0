/*
 * Keeps the current menu screen and is where screens change. SetScreen first runs the ad
 * transition with the old and new screen. It then stores the new screen, logs it to analytics and,
 * for Entrada, re-arms the main menu's achievement check. Update treats Escape as a back button:
 * it quits from Entrada and otherwise fades to a parent screen. The static screenAdOffset tells
 * the achievements screen how much height the banner takes.
 */
using UnityEngine;

public class MenuScreens : MonoBehaviour {

	/// <summary>
	/// Set to 30 on the scores screen, 68 on achievements and 0 where no banner is kept.
	/// </summary>
	public static int screenAdOffset = 0;

	private AdmobHandler admobHandler;

	private MenuScreen _selectedScreen;
	
	void Start() {
		admobHandler = GameObject.FindObjectOfType(typeof(AdmobHandler)) as AdmobHandler;
	}
	
	public MenuScreen selectedScreen {
		get {
			return _selectedScreen;
		}
	}
	
	public void SetScreen(MenuScreen screen) {
		// Needs the old value of _selectedScreen, so it must run before the assignment below.
		ScreenTransition(_selectedScreen, screen);
		
		_selectedScreen = screen;
		
		switch(_selectedScreen) {
		case MenuScreen.Entrada:
			if(GoogleAnalytics.instance) {
				GoogleAnalytics.instance.LogScreen("Main Menu");
			}
			
			DrawMainMenu.checkNewAchievements = true;
			break;
		case MenuScreen.EscolherNivel:
			if(GoogleAnalytics.instance) {
				GoogleAnalytics.instance.LogScreen("Escolher Nivel");
			}
			break;
		case MenuScreen.CarregarNivel:
			if(GoogleAnalytics.instance) {
				GoogleAnalytics.instance.LogScreen("Carregar Nivel");
			}
			break;
		case MenuScreen.Pontuacao:
			if(GoogleAnalytics.instance) {
				GoogleAnalytics.instance.LogScreen("Pontuacoes");
			}
			break;
		case MenuScreen.PontuacaoOnline:
			if(GoogleAnalytics.instance) {
				GoogleAnalytics.instance.LogScreen("Pontuacoes Online");
			}
			break;
		case MenuScreen.Ajuda:
			if(GoogleAnalytics.instance) {
				GoogleAnalytics.instance.LogScreen("Ajuda");
			}
			break;
		case MenuScreen.Conquistas:
			if(GoogleAnalytics.instance) {
				GoogleAnalytics.instance.LogScreen("Conquistas");
			}
			break;
		case MenuScreen.Definicoes:
			if(GoogleAnalytics.instance) {
				GoogleAnalytics.instance.LogScreen("Definicoes");
			}
			break;
		case MenuScreen.Loja:
			if(GoogleAnalytics.instance) {
				GoogleAnalytics.instance.LogScreen("Loja");
			}
			break;
        case MenuScreen.AjudaLoja:
            if(GoogleAnalytics.instance) {
                GoogleAnalytics.instance.LogScreen("Ajuda Loja");
            }
            break;

		}
	}

	
	void Update () {
		
		if(Input.GetKeyDown(KeyCode.Escape)) {
			AudioHandler.instance.PlayMenuBackClick();
			
			// NULL marks screens with no back target, such as CarregarNivel; Escape there only
			// plays the click sound.
			MenuScreen NextMenuScreen = MenuScreen.NULL;

			if(selectedScreen == MenuScreen.Entrada) {
				Application.Quit();
			} else {
				switch(_selectedScreen) {
				case MenuScreen.EscolherNivel:
					NextMenuScreen = MenuScreen.Entrada;
					break;
				case MenuScreen.Pontuacao:
					NextMenuScreen = MenuScreen.Entrada;
					break;
				case MenuScreen.PontuacaoOnline:
					NextMenuScreen = MenuScreen.Pontuacao;
					break;
				case MenuScreen.Ajuda:
					NextMenuScreen = MenuScreen.Entrada;
					break;
				case MenuScreen.Conquistas:
					NextMenuScreen = MenuScreen.Entrada;
					break;
				case MenuScreen.Definicoes:
					NextMenuScreen = MenuScreen.Entrada;
					break;
				case MenuScreen.Loja:
					NextMenuScreen = MenuScreen.Entrada;
					break;
				case MenuScreen.AjudaLoja:
					NextMenuScreen = MenuScreen.Loja;
					break;
				}
				
				if(NextMenuScreen != MenuScreen.NULL) {
					// SetScreen runs in the fade callback, so the captured NextMenuScreen takes
					// effect only after the fade to black.
					CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.15f, () => { SetScreen(NextMenuScreen); FadeInAfter(); } );
				}
			}
		}
	}
	
	private void FadeInAfter() {
		CameraFade2.StartAlphaFade(Color.black, true, 0.25f);
	}

	private void ScreenTransition(MenuScreen currentScreen, MenuScreen newScreen) {
		// For example, entering Conquistas sets the offset to 68, so ShowAchievements shortens its
		// list to 440 - 68 = 372 units when it recomputes its layout.
		if(newScreen == MenuScreen.Pontuacao) {
			screenAdOffset = 30;
			admobHandler.LoadAdBanner(AdmobAd.BannerAdType.Universal_SmartBanner, AdmobAd.AdLayout.Bottom_Centered);

			ShowHighscores.needToUpdateGUI = true;
		} else if(newScreen == MenuScreen.Conquistas) {
			screenAdOffset = 68;
			admobHandler.LoadAdBanner(AdmobAd.BannerAdType.Universal_SmartBanner, AdmobAd.AdLayout.Bottom_Centered);

			ShowAchievements.needToUpdateGUI = true;
		} else if(currentScreen == MenuScreen.EscolherNivel && newScreen == MenuScreen.Entrada) {
			admobHandler.LoadAdInterstitial();
		} else if(currentScreen == MenuScreen.Ajuda && newScreen == MenuScreen.Entrada) {
			admobHandler.LoadAdInterstitial();
		} else {
			screenAdOffset = 0;
			
			// admobHandler is filled in Start, so a SetScreen call that comes before Start has run
			// reaches this branch with null.
			if(admobHandler != null) {
				admobHandler.DestroyAd();
			}
		}
	}
}
