/*
 * Draws the local high-score screen while MenuScreens reports Pontuacao: two tables of five rows,
 * levels 1 to 5 on the left and 6 to 10 on the right, filled from MyHighScores. UpdateGUIValues
 * computes every rectangle from the ScreenScale virtual size and MenuScreens.screenAdOffset. Start
 * calls it once, and OnGUI calls it again when needToUpdateGUI is set while an ad is showing.
 * Clicking a row stores its level in ShowTopScores.nivelGlobal and, inside a CameraFade callback,
 * switches to PontuacaoOnline and clears that object's three listaPontuacaoAmigos flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowHighscores : MonoBehaviour {
	
	private MyHighScores highScores;
	private ScreenScale screenScale;

    public MenuScreens ecraMenu;

    public ShowTopScores showTopScores;

	//Images
	public Texture fundoPagina;
	public Texture iconePontuacao;
	public Texture fundoTabelaPontuacao;
	public Texture fundoCirculoTopo;
    public List<Texture> numeroEstrelas = new List<Texture> { null, null, null, null };

	//Styles
	public GUIStyle okBtnStyle;
	public GUIStyle gameCenterBtnStyle;
	public GUIStyle pontuacaoTituloStyle;
	public GUIStyle pontuacaoElementosStyle;
	public GUIStyle textoFundo;
    public GUIStyle noBtnStyle;

	//Areas
	private Rect okBtnArea;
	private Rect gameCenterBtnArea;
	private Rect fundoArea;
	private Rect iconPontuacaoArea;
	private Rect fundoPontuacaoAreaEsq;
	private Rect fundoPontuacaoAreaDir;
	private Rect fundoCirculoTopoArea;

	//Lists private
	private List<float> columnXEsquerda;
	private List<float> columnXDireita;
	private List<float> rowY;
	private List<float> columnWidth;
	private List<float> rowHeight;

    /// <summary>
    /// Static, so any code can request a layout rebuild; OnGUI consumes it only while the score
    /// screen is selected and AdmobHandler.showingAd is true, and otherwise it stays set.
    /// </summary>
    public static bool needToUpdateGUI = false;

	// Use this for initialization
	void Start()
	{
		screenScale = FindObjectOfType(typeof(ScreenScale)) as ScreenScale;
		highScores = FindObjectOfType(typeof(MyHighScores)) as MyHighScores;
        // Swaps the leaderboard button's normal and hover backgrounds for textures from Resources;
        // if a load yields no Texture2D, the as cast leaves that background null.
        gameCenterBtnStyle.normal.background = Resources.Load("Images/btn_androidgame@2x") as Texture2D;
        gameCenterBtnStyle.hover.background = Resources.Load("Images/btn_androidgame_over@2x") as Texture2D;

        // Must run after both FindObjectOfType calls, because the layout reads screenScale.
        UpdateGUIValues();
	}

    private void UpdateGUIValues()
    {
        fundoArea = new Rect((screenScale.width - fundoPagina.width) / 2, (screenScale.height - fundoPagina.height) / 2, fundoPagina.width, fundoPagina.height);
        iconPontuacaoArea = new Rect((screenScale.width - 128) / 2, 10, 128, 128);
        fundoCirculoTopoArea = new Rect((screenScale.width - 512) / 2, -180, 512, 512);
        // Tables are centred on the quarter and three-quarter points of the width; with width 1024
        // and a 512-wide table texture, x is 0 on the left and 512 on the right. The offsets use
        // the texture size, but the drawn size is fixed at 512, and subtracting screenAdOffset
        // moves both tables up.
        fundoPontuacaoAreaEsq = new Rect(screenScale.width / 4 - fundoTabelaPontuacao.width / 2, (screenScale.height - fundoTabelaPontuacao.height + 50) / 2 - MenuScreens.screenAdOffset, 512, 512);
        fundoPontuacaoAreaDir = new Rect((screenScale.width * 3) / 4 - fundoTabelaPontuacao.width / 2, (screenScale.height - fundoTabelaPontuacao.height + 50) / 2 - MenuScreens.screenAdOffset, 512, 512);
        okBtnArea = new Rect(10, 10, 128, 128);
        gameCenterBtnArea = new Rect(screenScale.width - 150, 10, 128, 128);
        // Column x positions start 36 units in from each table's left edge and then add the widths
        // cumulatively, giving offsets 36, 156 and 306; the three widths total 435, just under the
        // 444-wide row buttons.
        columnWidth = new List<float> { 120, 150, 165 };
        columnXEsquerda = new List<float> { fundoPontuacaoAreaEsq.x + 36, fundoPontuacaoAreaEsq.x + 36 + columnWidth[0], fundoPontuacaoAreaEsq.x + 36 + columnWidth[0] + columnWidth[1] };
        columnXDireita = new List<float> { fundoPontuacaoAreaDir.x + 36, fundoPontuacaoAreaDir.x + 36 + columnWidth[0], fundoPontuacaoAreaDir.x + 36 + columnWidth[0] + columnWidth[1] };
        // Row 0 is the header, and rows 1 to 5 follow in 53-unit steps; with height 768 and no ad
        // offset, rowY is 249, 302, 355, 408, 461, 514.
        rowHeight = new List<float> { 53, 53, 53, 53, 53, 53 };
        rowY = new List<float> { (screenScale.height - 320 + 50) / 2 - MenuScreens.screenAdOffset,
					(screenScale.height - 320 + 50) / 2 + rowHeight[1] * 1 - MenuScreens.screenAdOffset,
					(screenScale.height - 320 + 50) / 2 + rowHeight[1] * 2 - MenuScreens.screenAdOffset,
					(screenScale.height - 320 + 50) / 2 + rowHeight[1] * 3 - MenuScreens.screenAdOffset,
					(screenScale.height - 320 + 50) / 2 + rowHeight[1] * 4 - MenuScreens.screenAdOffset,
					(screenScale.height - 320 + 50) / 2 + rowHeight[1] * 5 - MenuScreens.screenAdOffset
				};
    }
	
	void OnGUI()
	{
		Matrix4x4 oldMat = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(screenScale.position, Quaternion.identity, screenScale.scaleVector);

		if (ecraMenu.selectedScreen == MenuScreen.Pontuacao)
		{
            if (AdmobHandler.showingAd)
            {
                if (needToUpdateGUI)
                {
                    needToUpdateGUI = false;
                    UpdateGUIValues();
                }
            }

			GUI.DrawTexture(fundoArea, fundoPagina);
			if (GUI.Button(okBtnArea, string.Empty, okBtnStyle))
			{
				AudioHandler.instance.PlayMenuClick();
				CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.15f, () => { ecraMenu.SetScreen(MenuScreen.Entrada); FadeInAfter(); });
			}
			if (GUI.Button(gameCenterBtnArea, string.Empty, gameCenterBtnStyle)){
				AudioHandler.instance.PlayMenuClick();
                Singletone<GooglePlayManager>.instance.showLeaderBoardsUI();
			}
			GUI.DrawTexture(fundoCirculoTopoArea, fundoCirculoTopo);
			GUI.DrawTexture(iconPontuacaoArea, iconePontuacao);
			GUI.DrawTexture(fundoPontuacaoAreaEsq, fundoTabelaPontuacao);
			GUI.DrawTexture(fundoPontuacaoAreaDir, fundoTabelaPontuacao);

			//listas
			GUI.Label(new Rect(columnXEsquerda[0], rowY[0], columnWidth[0], rowHeight[0]), LanguageHandler.Translate("nivel"), pontuacaoTituloStyle);
			GUI.Label(new Rect(columnXEsquerda[1], rowY[0], columnWidth[1], rowHeight[0]), LanguageHandler.Translate("pontos"), pontuacaoTituloStyle);
			GUI.Label(new Rect(columnXEsquerda[2], rowY[0], columnWidth[2], rowHeight[0]), LanguageHandler.Translate("estrelas"), pontuacaoTituloStyle);

			GUI.Label(new Rect(columnXDireita[0], rowY[0], columnWidth[0], rowHeight[0]), LanguageHandler.Translate("nivel"), pontuacaoTituloStyle);
			GUI.Label(new Rect(columnXDireita[1], rowY[0], columnWidth[1], rowHeight[0]), LanguageHandler.Translate("pontos"), pontuacaoTituloStyle);
			GUI.Label(new Rect(columnXDireita[2], rowY[0], columnWidth[2], rowHeight[0]), LanguageHandler.Translate("estrelas"), pontuacaoTituloStyle);

            // Left table row i shows level i + 1 from highScores index i; together with the right
            // loop, highScores must hold at least ten entries.
            for (int i = 0; i < 5; i++)
            {
                GUI.Label(new Rect(columnXEsquerda[0], rowY[i + 1], columnWidth[0], rowHeight[i + 1]), (i + 1) + string.Empty, pontuacaoElementosStyle);
                string outputValue = "-";
                // A score of 0 or less is shown as a dash instead of a number.
                if (highScores.highScores[i].score > 0)
                {
                    outputValue = highScores.highScores[i].score + string.Empty;
                }
                GUI.Label(new Rect(columnXEsquerda[1], rowY[i + 1], columnWidth[1], rowHeight[i + 1]), outputValue, pontuacaoElementosStyle);
                // The stored star count indexes numeroEstrelas directly, so it must be a valid
                // index into that list (four entries by default); the 128-square image starts 18
                // units in and 38 above the row, overhanging the 53-high row.
                GUI.DrawTexture(new Rect(columnXEsquerda[2] + 18, rowY[i + 1] - 38, 128, 128), numeroEstrelas[highScores.highScores[i].stars]);
                // A 444-wide button with noBtnStyle covers the whole row, so the row itself is the
                // click target.
                if (GUI.Button(new Rect(columnXEsquerda[0], rowY[i + 1], 444, rowHeight[i + 1]), string.Empty, noBtnStyle))
                {
                    AudioHandler.instance.PlayMenuClick();
                    // nivelGlobal is set at once, while the screen switch and the flag reset wait
                    // for the fade callback.
                    showTopScores.nivelGlobal = i + 1;
                    CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.15f, () => {ecraMenu.SetScreen(MenuScreen.PontuacaoOnline); showTopScores.listaPontuacaoAmigosProcessando = false; showTopScores.listaPontuacaoAmigosPronta = false; showTopScores.listaPontuacaoAmigosErro = false; FadeInAfter(); });
                }
            }
            // The right table repeats the left loop shifted by 5: level i + 6 from index i + 5.
            for (int i = 0; i < 5; i++)
            {
                GUI.Label(new Rect(columnXDireita[0], rowY[i + 1], columnWidth[0], rowHeight[i + 1]), (i + 6) + string.Empty, pontuacaoElementosStyle);
                string outputValue = "-";
                if (highScores.highScores[i + 5].score > 0)
                {
                    outputValue = highScores.highScores[i + 5].score + string.Empty;
                }
                GUI.Label(new Rect(columnXDireita[1], rowY[i + 1], columnWidth[1], rowHeight[i + 1]), outputValue, pontuacaoElementosStyle);
                GUI.DrawTexture(new Rect(columnXDireita[2] + 18, rowY[i + 1] - 38, 128, 128), numeroEstrelas[highScores.highScores[i + 5].stars]);
                if (GUI.Button(new Rect(columnXDireita[0], rowY[i + 1], 444, rowHeight[i + 1]), string.Empty, noBtnStyle))
                {
                    AudioHandler.instance.PlayMenuClick();
                    showTopScores.nivelGlobal =  i + 6;
                    CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.15f, () => { ecraMenu.SetScreen(MenuScreen.PontuacaoOnline); showTopScores.listaPontuacaoAmigosProcessando = false; showTopScores.listaPontuacaoAmigosPronta = false; showTopScores.listaPontuacaoAmigosErro = false; FadeInAfter(); });
                }
            }
			// The footer line spans the full virtual width and sits 50 units above the bottom of
			// the left table's 512-high box.
			GUI.Label(new Rect(0, fundoPontuacaoAreaEsq.y + fundoPontuacaoAreaEsq.height - 50, screenScale.width, 30), LanguageHandler.Translate("linha_carregar_ver_pontos"), textoFundo);
		}
		GUI.matrix = oldMat;
	}

    private void FadeInAfter()
    {
        CameraFade2.StartAlphaFade(Color.black, true, 0.25f);
    }
}
