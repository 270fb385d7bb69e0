/*
 * Runs the settings screen: a sound toggle through AudioListener.volume, a vibration flag saved in
 * GameSettings, Facebook login and logout, and a choice between 75% and 100% resolution. Start
 * places two button columns a quarter of the width either side of centre and loads the saved
 * ratio. A resolution click only records ratio and raises newResolution. The change is applied by
 * the first OnGUI pass after the menu leaves Definicoes: SetResolution scales the original size,
 * saves the ratio and switches the screen mode, and then MainMenu reloads.
 */
using UnityEngine;

public class ShowSettings : MonoBehaviour {
		
		public MenuScreens ecraMenu;
	public Texture fundoPagina, fundoCirculoTopo, iconeDefinicoes;
	public GUIStyle okBtnStyle;
	public Texture2D somLigado, somDesligado;
	public GUIStyle somBtnStyle;
	public Texture2D resolucaoOn75Texture, resolucaoOff75Texture, resolucaoOn100Texture, resolucaoOff100Texture;
	public GUIStyle resolucao75Style, resolucao100Style;
	public GUIStyle tituloStyle;
	public Texture2D vibrationLigado, vibrationDesligado;
	public GUIStyle vibrationBtnStyle, resolutionBtnStyle, facebookBtnStyle, facebookNomeStyle, gameCenterBtnStyle;
	
	Rect fundoCirculoTopoArea, okBtnArea, fundoArea, iconeDefinicoesArea, soundBtnArea, vibrationBtnArea, facebookBtnArea, facebookNomeArea, resolucaoBtnArea, resolucao75BtnArea, resolucao100BtnArea;
	string textoBotaoSom, textoBotaoVibration, textoBotaoFacebook, textoBotaoGameCenter, textoNomeFacebook;
	float desvioBotoes;
	
	ScreenScale screenScale;

	FacebookHandler facebookHandler;
	GameSettings gameSettings;
	/// <summary>
	/// Pending-change flag: set by the resolution buttons and cleared when the change is applied
	/// after leaving the settings screen.
	/// </summary>
	public bool newResolution = false;
	/// <summary>
	/// Overwritten in Start from the saved ratio; ChangeResolutionButton turns any value other than
	/// 1 or 0.75 into 1.
	/// </summary>
	public float ratio = -1;
		
		// Use this for initialization
		void Start ()
		{
		facebookHandler = FindObjectOfType(typeof(FacebookHandler)) as FacebookHandler;
		gameSettings = FindObjectOfType(typeof(GameSettings)) as GameSettings;
		screenScale = FindObjectOfType(typeof(ScreenScale)) as ScreenScale;
		
        // Example at width 1920: desvioBotoes is 480, so the sound button's x is (1920 - 456) / 2
        // - 480 = 252 and the vibration button's x is 1212.
        desvioBotoes = screenScale.width / 4;

		// areas
		fundoArea = new Rect ((screenScale.width - fundoPagina.width) / 2, (screenScale.height - fundoPagina.height) / 2, fundoPagina.width, fundoPagina.height);
		// A negative y pushes part of the circle and icon above the top edge.
		fundoCirculoTopoArea = new Rect ((screenScale.width - 512) / 2, -180, 512, 512);
		iconeDefinicoesArea = new Rect ((screenScale.width - 256) / 2, -50, 256, 256);
		okBtnArea = new Rect(10,10,128,128);
		soundBtnArea = new Rect ((screenScale.width - 456)/2 - desvioBotoes, 280, 456, 100);
		vibrationBtnArea = new Rect ((screenScale.width - 456)/2 + desvioBotoes, 280, 456, 100);
		facebookBtnArea = new Rect ((screenScale.width - 456)/2 - desvioBotoes, 440, 456, 100);
		// The account name sits inside the Facebook button, 120 units in from its left and 70
		// units below its top.
		facebookNomeArea = new Rect ((screenScale.width - 456)/2 + 120 - desvioBotoes, 510, 336, 30);
		resolucaoBtnArea = new Rect ((screenScale.width - 456)/2 + desvioBotoes, 440, 456, 100);
		resolucao75BtnArea = new Rect ((screenScale.width - 456)/2 + desvioBotoes + 200, 447, 81, 58);
        resolucao100BtnArea = new Rect ((screenScale.width - 456)/2 + desvioBotoes + 200+94, 427, 108, 77);

		ratio = gameSettings.resolutionRatio;
}
	
	void OnGUI ()
	{
		Matrix4x4 initialMatrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS (screenScale.position, Quaternion.identity, screenScale.scaleVector);

		// Checked on every pass, so leaving through the OK button (which switches to Entrada)
		// applies the chosen resolution and reloads the menu scene.
		if (newResolution && ecraMenu.selectedScreen != MenuScreen.Definicoes) {
			newResolution = false;
			SetResolution();
            Application.LoadLevel("MainMenu");
			
		}

		if (ecraMenu.selectedScreen == MenuScreen.Definicoes) {
			
			GUI.DrawTexture (fundoArea, fundoPagina);
			GUI.DrawTexture (fundoCirculoTopoArea, fundoCirculoTopo);
			GUI.DrawTexture (iconeDefinicoesArea, iconeDefinicoes);
			
                // sound button
            if (AudioListener.volume == 0)
            {
                // The texture and text are recomputed on every pass from the current volume.
                somBtnStyle.normal.background = somDesligado;
				textoBotaoSom = LanguageHandler.Translate("sound_off");
            } else {
                somBtnStyle.normal.background = somLigado;
				textoBotaoSom = LanguageHandler.Translate("sound_on");
            }
			// Any non-zero volume counts as on and is set to 0; the click sound plays only when
			// turning sound on, after the volume is back at 1.
			if (GUI.Button (soundBtnArea, textoBotaoSom, somBtnStyle)) {
				if (AudioListener.volume == 0) {
					AudioListener.volume = 1;
					AudioHandler.instance.PlayMenuClick ();
				} else {
					AudioListener.volume = 0;
				}
			}

		//  vibration
		if(gameSettings.vibration){
			vibrationBtnStyle.normal.background = vibrationLigado;
			textoBotaoVibration = LanguageHandler.Translate("vibration_on");
		}else{
			vibrationBtnStyle.normal.background = vibrationDesligado;
			textoBotaoVibration = LanguageHandler.Translate("vibration_off");
		}
		if (GUI.Button (vibrationBtnArea, textoBotaoVibration, vibrationBtnStyle)) {
			AudioHandler.instance.PlayMenuClick();
			// The toggle is saved at once, unlike the resolution, which waits until the screen is
			// left.
			gameSettings.vibration = !gameSettings.vibration;
			gameSettings.SaveSettings();
		}

		// facebook button
				if (FB.IsLoggedIn) {
			textoBotaoFacebook = LanguageHandler.Translate ("session_on");
				} else {
			textoBotaoFacebook = LanguageHandler.Translate ("session_off");
				}
				// The click either logs out or logs in, depending on facebookHandler's state.
				if (GUI.Button (facebookBtnArea, textoBotaoFacebook, facebookBtnStyle)) {
					if (facebookHandler.isLoggedIn ()) {
				AudioHandler.instance.PlayMenuBackClick ();
				facebookHandler.Logout ();
					} else {
				AudioHandler.instance.PlayMenuClick ();
				facebookHandler.Login ();
					}
				}
				
				if (facebookHandler.isLoggedIn ()) {
			// The translated prefix is joined directly to the user name.
			GUI.Label (facebookNomeArea, LanguageHandler.Translate ("session_on_as") + facebookHandler.userName, facebookNomeStyle);
		}
		
		// resolution select
		GUI.Label (resolucaoBtnArea, LanguageHandler.Translate ("tamanho"), tituloStyle);
		// Overflow is reapplied on every pass; it lets each button's art draw beyond its small
		// click rectangle.
		resolucao75Style.overflow = new RectOffset(24, 23, 35, 35);
		resolucao100Style.overflow = new RectOffset(10, 10, 25, 26);
		// Rebuilds the highlight state from ratio before the buttons are drawn.
		ChangeResolutionButton();
		
		if (GUI.Button (resolucao75BtnArea, string.Empty, resolucao75Style)) {
			// Only records the choice; nothing changes on screen until the settings screen closes.
			newResolution = true;
			ratio = 0.75f;
			ChangeResolutionButton();
		}
		if (GUI.Button (resolucao100BtnArea, string.Empty, resolucao100Style)) {
			newResolution = true;
			ratio = 1f;
			ChangeResolutionButton();
		}
		
		// ok button
		if (GUI.Button (okBtnArea, string.Empty, okBtnStyle)) {
				AudioHandler.instance.PlayMenuClick ();
                // Switching to Entrada in the callback is also what triggers any pending
                // resolution change on the next pass.
                CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.15f, delegate() { ecraMenu.SetScreen(MenuScreen.Entrada); FadeInAfter ();          });
			}
			
		}
		GUI.matrix = initialMatrix;
	}
	
	// função que actualiza os botões da resolução
	void ChangeResolutionButton(){
		// Sets both buttons to their off art with on art for hover, then switches the selected
		// ratio's button to its on art.
		resolucao75Style.normal.background = resolucaoOff75Texture;
		resolucao100Style.normal.background = resolucaoOff100Texture;
		resolucao75Style.hover.background = resolucaoOn75Texture;
		resolucao100Style.hover.background = resolucaoOn100Texture;
		
		// The values are compared exactly; anything other than 1 or 0.75 is treated as 1 and
		// stored back into ratio.
		if (ratio == 1) {
			resolucao100Style.normal.background = resolucaoOn100Texture;
		} else if (ratio == 0.75f) {
			resolucao75Style.normal.background = resolucaoOn75Texture;
		} else {
			ratio = 1;
			resolucao100Style.normal.background = resolucaoOn100Texture;
		}
	}
	
	// função que actualiza a resolução
	Resolution SetResolution ()
	{
		Resolution newResolution = new Resolution ();
		int originalX = gameSettings.originalWidth;
		int originalY = gameSettings.originalHeight;
		// Example: an original size of 1920 by 1080 at ratio 0.75 gives 1440 by 810; the int cast
		// drops any fraction.
		newResolution.width = (int)(originalX * ratio);
		newResolution.height = (int)(originalY * ratio);
		
		// The ratio is saved before the mode switch so that Start can read it back after MainMenu
		// reloads.
		gameSettings.resolutionRatio = ratio;
		gameSettings.SaveSettings ();
		// The true argument requests full-screen mode at the new size.
		Screen.SetResolution (newResolution.width, newResolution.height, true);
		return newResolution;
		
	}

	void FadeInAfter()
	{
		// Fades from black back to clear over 0.25 seconds once the menu fade has finished.
		CameraFade2.StartAlphaFade (Color.black, true, 0.25f);
	}
}
