/*
 * Draws a grid of ten level buttons on the shared menu whenever MenuScreens reports the
 * level-choice screen, and starts the game scene for an unlocked level. Start finds the
 * ScreenScale, PersistantGameData and MyHighScores objects in the scene and precomputes every
 * rectangle in the unscaled coordinate space of ScreenScale. OnGUI installs a scaling matrix and,
 * for each level index i, reads the lock flag and star count from highScores.highScores[i].
 * Clicking an unlocked level stores i + 1 as nivelJogo and saves it, fades to black, and then runs
 * NewGame, which hands the screen over to the loading view and loads the "Jogo" scene
 * asynchronously.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShowLevelSelection : MonoBehaviour
{

    // handle ao high score
    MyHighScores highScores;
    PersistantGameData persistantGameData;
	public MenuScreens ecraMenu;
    ScreenScale screenScale;
    public Texture fundoPagina, cadeado;
	public GUIStyle backBtnStyle, levelBtnStyle;
    public Texture fundoNivel;
    public Texture2D botaoAtivoNivelImg, botaoInativoNivelImg;
	/// <summary>
	/// Starts as ten null slots indexed by level index i, so every slot up to the number of level
	/// rectangles needs a texture assigned.
	/// </summary>
	public List<Texture> numeroNivelTexture = new List<Texture> (new Texture[10]);
    /// <summary>
    /// Indexed directly by a level's star count, so the count must stay between 0 and 3.
    /// </summary>
    public List<Texture> numeroEstrelas = new List<Texture>(new Texture[4]);
	
	/// <summary>
	/// All rectangles use the unscaled coordinates of ScreenScale; OnGUI maps them to the real
	/// screen through GUI.matrix.
	/// </summary>
	Rect backBtnArea, fundoArea;
	List<Rect> nivelBackArea, levelBtnArea, numeroNivelArea, estrelasArea, cadeadoArea;
    
	// Use this for initialization
	void Start ()
    {
        // If no such object exists in the scene, the "as" cast leaves null, and the rectangle
        // setup below throws.
        screenScale = FindObjectOfType(typeof(ScreenScale)) as ScreenScale;
        persistantGameData = FindObjectOfType(typeof(PersistantGameData)) as PersistantGameData;
        highScores = FindObjectOfType(typeof(MyHighScores)) as MyHighScores;

		// areas FIXAS
		fundoArea = new Rect ((screenScale.width - fundoPagina.width) / 2, (screenScale.height - fundoPagina.height) / 2, fundoPagina.width, fundoPagina.height);
		// Fixed 128-unit square near the top-left corner, in the same place as the OK button on
		// the settings screen.
		backBtnArea = new Rect(10,10,128,128);
		
		//areas dos botões e dos pseudo botões
		nivelBackArea = new List<Rect>(new Rect[] {
			new Rect (screenScale.width / 4 - 128, screenScale.height / 5 - 128 + 20, 256, 256), new Rect (screenScale.width / 2 - 128, screenScale.height / 5 - 128 + 20, 256, 256), new Rect (screenScale.width *3/ 4 - 128, screenScale.height / 5 - 128 + 20, 256, 256),
			new Rect (screenScale.width / 8 - 128, screenScale.height / 2 - 128, 256, 256), new Rect (screenScale.width *3/ 8 - 128, screenScale.height / 2 - 128, 256, 256), new Rect (screenScale.width *5/ 8 - 128, screenScale.height / 2 - 128, 256, 256), new Rect (screenScale.width * 7 / 8 - 128, screenScale.height / 2 - 128, 256, 256),
			new Rect(screenScale.width / 4 - 128, screenScale.height * 4/5 - 128 - 20, 256, 256), new Rect(screenScale.width / 2 - 128, screenScale.height * 4 / 5 - 128 - 20, 256, 256), new Rect(screenScale.width * 3 / 4 - 128, screenScale.height * 4 / 5 - 128 - 20, 256, 256)
			});
		// The backgrounds above form rows of 3, 4 and 3 squares of 256 units, each centred on a
		// grid point: top row at quarter widths and height/5 + 20, middle row at eighths (1/8,
		// 3/8, 5/8, 7/8) and height/2, bottom row at quarter widths and 4/5 height - 20. For
		// example, at width 1920 the top row starts at x = 352, 832 and 1312. Each level button is
		// a 128 square offset by 64, which centres it inside its background.
		levelBtnArea = new List<Rect> (new Rect []{
			new Rect (nivelBackArea[0].x + 64, nivelBackArea[0].y + 64, 128, 128), new Rect (nivelBackArea[1].x + 64, nivelBackArea[1].y + 64, 128, 128), new Rect (nivelBackArea[2].x + 64, nivelBackArea[2].y + 64, 128, 128),
			new Rect (nivelBackArea[3].x + 64, nivelBackArea[3].y + 64, 128, 128), new Rect (nivelBackArea[4].x + 64, nivelBackArea[4].y + 64, 128, 128), new Rect (nivelBackArea[5].x + 64, nivelBackArea[5].y + 64, 128, 128), new Rect (nivelBackArea[6].x + 64, nivelBackArea[6].y + 64, 128, 128),
			new Rect (nivelBackArea[7].x + 64, nivelBackArea[7].y + 64, 128, 128), new Rect (nivelBackArea[8].x + 64, nivelBackArea[8].y + 64, 128, 128), new Rect (nivelBackArea[9].x + 64, nivelBackArea[9].y + 64, 128, 128)					  
		});
		// The number art is a 128 square shifted 30 right and 27 down from the background corner,
		// which places it up and to the left of the centred button.
		numeroNivelArea = new List<Rect> (new Rect []{
			new Rect (nivelBackArea[0].x + 30, nivelBackArea[0].y + 27, 128, 128), new Rect (nivelBackArea[1].x + 30,nivelBackArea[1].y + 27, 128, 128), new Rect (nivelBackArea[2].x + 30, nivelBackArea[2].y + 27, 128, 128), 
			new Rect (nivelBackArea[3].x + 30, nivelBackArea[3].y + 27, 128, 128), new Rect (nivelBackArea[4].x + 30, nivelBackArea[4].y + 27, 128, 128), new Rect (nivelBackArea[5].x + 30, nivelBackArea[5].y + 27, 128, 128), new Rect (nivelBackArea[6].x + 30, nivelBackArea[6].y + 27, 128, 128),
			new Rect (nivelBackArea[7].x + 30, nivelBackArea[7].y + 27, 128, 128), new Rect (nivelBackArea[8].x + 30, nivelBackArea[8].y + 27, 128, 128), new Rect (nivelBackArea[9].x + 30, nivelBackArea[9].y + 27, 128, 128)
		});
        // The stars share the button's x position and start 135 units down, so they cover the
        // lower part of the button and the space below it.
        estrelasArea = new List<Rect>(new Rect[] {
			new Rect (nivelBackArea[0].x + 64, nivelBackArea[0].y + 135, 128, 128), new Rect (nivelBackArea[1].x + 64,nivelBackArea[1].y + 135, 128, 128), new Rect (nivelBackArea[2].x + 64, nivelBackArea[2].y + 135, 128, 128),
			new Rect (nivelBackArea[3].x + 64, nivelBackArea[3].y + 135, 128, 128), new Rect (nivelBackArea[4].x + 64, nivelBackArea[4].y + 135, 128, 128), new Rect (nivelBackArea[5].x + 64, nivelBackArea[5].y + 135, 128, 128), new Rect (nivelBackArea[6].x + 64, nivelBackArea[6].y + 135, 128, 128),
			new Rect (nivelBackArea[7].x + 64, nivelBackArea[7].y + 135, 128, 128), new Rect (nivelBackArea[8].x + 64, nivelBackArea[8].y + 135, 128, 128), new Rect (nivelBackArea[9].x + 64, nivelBackArea[9].y + 135, 128, 128)
        });
		// The lock is a 64 square at offset 132, 124, inside the button's lower-right quadrant,
		// because the button spans 64 to 192 within its background.
		cadeadoArea = new List<Rect>(new Rect[] {
			new Rect (nivelBackArea[0].x + 132, nivelBackArea[0].y + 124, 64, 64), new Rect (nivelBackArea[1].x + 132,nivelBackArea[1].y + 124, 64, 64), new Rect (nivelBackArea[2].x + 132, nivelBackArea[2].y + 124, 64, 64),
			new Rect (nivelBackArea[3].x + 132, nivelBackArea[3].y + 124, 64, 64), new Rect (nivelBackArea[4].x + 132, nivelBackArea[4].y + 124, 64, 64), new Rect (nivelBackArea[5].x + 132, nivelBackArea[5].y + 124, 64, 64), new Rect (nivelBackArea[6].x + 132, nivelBackArea[6].y + 124, 64, 64),
			new Rect (nivelBackArea[7].x + 132, nivelBackArea[7].y + 124, 64, 64), new Rect (nivelBackArea[8].x + 132, nivelBackArea[8].y + 124, 64, 64), new Rect (nivelBackArea[9].x + 132, nivelBackArea[9].y + 124, 64, 64)
        });
	}
	
	void OnGUI ()
	{
		// The previous matrix is saved so that it can be restored at the end, leaving other OnGUI
		// scripts unscaled.
		Matrix4x4 initialMatrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS (screenScale.position, Quaternion.identity, screenScale.scaleVector);
		// The matrix is set and restored even when another screen is active; only the drawing
		// depends on the selected screen.
		if (ecraMenu.selectedScreen == MenuScreen.EscolherNivel) {
            // Analytics is optional; a missing instance just skips logging.
            if(GoogleAnalytics.instance)
            {
                GoogleAnalytics.instance.LogScreen("Escolher Nível");
            }
			GUI.DrawTexture (fundoArea, fundoPagina);

			if (GUI.Button (backBtnArea, string.Empty, backBtnStyle)) {
				AudioHandler.instance.PlayMenuClick();
                // Fades out first, and then, inside the completion callback, switches to the entry
                // screen and fades back in.
                CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.15f, delegate() { ecraMenu.SetScreen(MenuScreen.Entrada); FadeInAfter (); });
			}
            // One pass per background rectangle (ten), so highScores.highScores and
            // numeroNivelTexture must have at least that many entries.
            for (int i = 0; i < nivelBackArea.Count; i++)
            {
                GUI.DrawTexture(nivelBackArea[i], fundoNivel);
                // levelBtnStyle is shared by all ten buttons, so its background has to be set
                // again before each button is drawn.
                if (highScores.highScores[i].locked)
                {
                    levelBtnStyle.normal.background = botaoInativoNivelImg;
                }
                else
                {
                    levelBtnStyle.normal.background = botaoAtivoNivelImg;
                }
                // Locked levels still get a clickable button; a click plays the sound, but the
                // check below stops it from going further.
                if (GUI.Button(levelBtnArea[i], string.Empty, levelBtnStyle))
                {
                    AudioHandler.instance.PlayMenuClick();
                    if (!highScores.highScores[i].locked)
                    {
                        // nivelJogo is stored as a 1-based number: index 0 becomes level 1.
                        // ShowLoader subtracts 1 to index its textures.
                        persistantGameData.nivelJogo = i + 1;
                        persistantGameData.SaveData();
                        // The game load only starts after the fade-out completes.
                        CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.15f, delegate() { StartCoroutine(NewGame()); FadeInAfter(); });
                    }
                }
                // The number, stars and lock are drawn after the button, so they appear on top of
                // it.
                GUI.DrawTexture(numeroNivelArea[i], numeroNivelTexture[i]);
                // For example, a level with stars = 2 shows numeroEstrelas[2].
                GUI.DrawTexture(estrelasArea[i], numeroEstrelas[highScores.highScores[i].stars]);
                if (highScores.highScores[i].locked)
                {
                    GUI.DrawTexture(cadeadoArea[i], cadeado);
                }
            }
		}
		// Restores the matrix saved at the top of OnGUI.
		GUI.matrix = initialMatrix;
	}
	
	/// <summary>
	/// Switching to CarregarNivel lets ShowLoader draw the loading screen while the "Jogo" scene
	/// loads; the yield resumes once the load operation completes.
	/// </summary>
	IEnumerator NewGame()
	{		
		AudioHandler.instance.StopEntranceMusic ();
		ecraMenu.SetScreen (MenuScreen.CarregarNivel);
		AsyncOperation asyncLevelLoader = Application.LoadLevelAsync ("Jogo");
		yield return asyncLevelLoader;
	}

	/// <summary>
	/// Fades from black back to clear over 0.25 seconds, after a menu fade has finished.
	/// </summary>
	void FadeInAfter()
	{
		CameraFade2.StartAlphaFade (Color.black, true, 0.25f);
	}
}
