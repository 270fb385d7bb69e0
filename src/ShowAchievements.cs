/*
 * Draws the achievements screen while Conquistas is selected: background art, a back button, a
 * button for the Google Play achievements view and a scrolling list with one row per achievement.
 * UpdateGUIValues builds the layout and fetches the list. It runs in Start, and again when
 * MenuScreens flags needToUpdateGUI while a banner is showing, so the list height follows
 * screenAdOffset.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowAchievements : MonoBehaviour {

	public MenuScreens ecraMenu;
	private Achievements achievements;
	
	private ScreenScale screenScale;

	public Texture fundoPagina;
	public Texture fundoCirculoTopo;
	public Texture iconeConquista;

	public GUIStyle okBtnStyle;
	public GUIStyle gameCenterBtnStyle;
	
	public GUIStyle fundoItemConquistas;
	
	public GUISkin verticalScroll;

	private Rect fundoArea;

	private Rect fundoCirculoTopoArea;
	private Rect iconeEstatisticasArea;
	private Rect achievementListScrollArea;
	
	private Rect okBtnArea;
	private Rect gameCenterBtnArea;
	
	private Vector2 scrollPosition = Vector2.zero;

	public GUIStyle TituloStyle;
	public GUIStyle ElementosStyle;

	private int alturaLinha = 84;

	private List<Achievement> achievementsList;
	private List<Rect> fundoConquistasItensRects;
	
	/// <summary>
	/// Set by the main menu's achievements button and cleared on the first pass here, so the check
	/// runs once per visit.
	/// </summary>
	public static bool checkNewAchievements = false;
	
	public static bool needToUpdateGUI;
	
	void Start () {
		screenScale = GameObject.FindObjectOfType(typeof(ScreenScale)) as ScreenScale;
		achievements = GameObject.FindObjectOfType(typeof(Achievements)) as Achievements;

		gameCenterBtnStyle.normal.background = Resources.Load("Images/btn_androidgame@2x") as Texture2D;
		gameCenterBtnStyle.hover.background = Resources.Load("Images/btn_androidgame_over@2x") as Texture2D;
		
		UpdateGUIValues();
	}
	
	private void UpdateGUIValues() {
		fundoArea = new Rect(
			(screenScale.width - fundoPagina.width) / 2,
			(screenScale.height - fundoPagina.height) / 2,
			fundoPagina.width,
			fundoPagina.height
			);
		
		fundoCirculoTopoArea = new Rect((screenScale.width - 512.0f) / 2, -180.0f, 512.0f, 512.0f);
		iconeEstatisticasArea = new Rect((screenScale.width - 256.0f) / 2, -40.0f, 256, 256.0f);
		
		okBtnArea = new Rect(10, 10, 128, 128);
		
		gameCenterBtnArea = new Rect(screenScale.width - 150.0f, 10, 128, 128);

		// Fetched only here, so the list refreshes only when the layout is recomputed.
		achievementsList = achievements.GetAllAchievements();
		
		// The 914-wide view (874-unit rows plus 40) is centred. Its height is 440 minus the ad
		// offset, for example 372 with the achievements banner.
		achievementListScrollArea = new Rect((screenScale.width - 874.0f - 40.0f) / 2, (screenScale.height -  336.0f) / 2, 914.0f, 440.0f - MenuScreens.screenAdOffset);
	}

	void OnGUI() {
		Matrix4x4 prevMat = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(screenScale.position, Quaternion.identity, screenScale.scaleVector);
		
		if(ecraMenu.selectedScreen == MenuScreen.Conquistas) {
			// While no ad is showing, the flag stays set and the recompute is retried on later
			// passes.
			if(AdmobHandler.showingAd && needToUpdateGUI) {
				needToUpdateGUI = false;
				UpdateGUIValues();
			}
			
			if(checkNewAchievements) {
				checkNewAchievements = false;
				achievements.CheckNewAchievements();
			}
			
			GUI.DrawTexture(fundoArea, fundoPagina);
			GUI.DrawTexture(fundoCirculoTopoArea, fundoCirculoTopo);
			
			GUI.DrawTexture(iconeEstatisticasArea, iconeConquista);
			
			if(GUI.Button(okBtnArea, string.Empty, okBtnStyle)) {
				AudioHandler.instance.PlayMenuClick();
				CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.15f, () => { ecraMenu.SetScreen(MenuScreen.Entrada); FadeInAfter(); } );
			}
			
			if(GUI.Button(gameCenterBtnArea, string.Empty, gameCenterBtnStyle)) {
				AudioHandler.instance.PlayMenuClick();
				Singletone<GooglePlayManager>.instance.showAchivmentsUI();
			}
			
			GUI.skin = verticalScroll;
			
			// Content height is 84 per row, so 10 achievements give 840 units, which scroll inside
			// a 372-unit view.
			scrollPosition = GUI.BeginScrollView(achievementListScrollArea, scrollPosition, new Rect(0.0f, 0.0f, 400.0f, alturaLinha * achievementsList.Count));
			
			for(int i=0; i<achievementsList.Count; i++) {
				Rect fundoVertical = new Rect(0.0f, i*alturaLinha, 874.0f, alturaLinha);
				
				// The button has an empty body; it only draws the row background with
				// fundoItemConquistas, and clicking it does nothing.
				if(GUI.Button(fundoVertical, string.Empty, fundoItemConquistas)) {}
				
				// The 64-tall icon sits 9 units into the 84-unit row; the title sits at 10 and the
				// description at 40 below the row top.
				GUI.DrawTexture(new Rect(15.0f, i*alturaLinha + 9, 64.0f, 64.0f), achievementsList[i].texture);
				
				GUI.Label(new Rect(95.0f, i*alturaLinha + 10, 779.0f, 17.0f), achievementsList[i].titulo, TituloStyle);
				GUI.Label(new Rect(95.0f, i*alturaLinha + 40, 752.0f, 17.0f), achievementsList[i].descricao, ElementosStyle);
			}
			
			GUI.EndScrollView();
		}
		
		GUI.matrix = prevMat;
	}
	
	private void FadeInAfter() {
		CameraFade2.StartAlphaFade(Color.black, true, 0.25f);
	}
}
