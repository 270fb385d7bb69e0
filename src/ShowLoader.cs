/*
 * Draws the loading screen while MenuScreens is on CarregarNivel, between the level choice and the
 * game scene loading. It reads the 1-based nivelJogo that the level-selection screen saved and
 * shows that level's number over a ball texture that rotates on each OnGUI call. The level
 * objectives from LevelObjectives are fetched once and spread evenly down a 150-unit band,
 * followed by a translated loading label.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowLoader : MonoBehaviour
{
	
    public MenuScreens ecraMenu;
    PersistantGameData persistantGameData;
    ScreenScale screenScale;
    public LevelObjectives levelObjectives;
    public Texture fundoPagina, fundoBola, bolaTexture, bolaLightTexture, fundoInstrucoes;
	/// <summary>
	/// Indexed by nivelJogo - 1, so nivelJogo must be between 1 and 10.
	/// </summary>
	public List<Texture> numeroNivelTexture = new List<Texture> (new Texture[10]);
	public GUIStyle lblInstrucoesJogo, textoCarregarStyle;

	Rect fundoPaginaRect, fundoBolaRect, bolaTextureRect, numeroNivelRect, fundoInstrucoeslRect, textoCarregarRect;
	/// <summary>
	/// Grows by one degree on each OnGUI call while the screen is shown and is never reset.
	/// </summary>
	float rotAngle;
	Vector2 pivotPoint;
	/// <summary>
	/// Stays null until the first draw; it is then cached for the rest of this object's life.
	/// </summary>
	List<string> objetivosNivel;

    // Use this for initialization
    void Start()
    {
        screenScale = FindObjectOfType(typeof(ScreenScale)) as ScreenScale;
        persistantGameData = FindObjectOfType(typeof(PersistantGameData)) as PersistantGameData;

		// campos na escala 1.0
		fundoPaginaRect = new Rect ((screenScale.width - fundoPagina.width) / 2, (screenScale.height - fundoPagina.height) / 2, fundoPagina.width, fundoPagina.height);
		// The ball background and ball are centred horizontally and raised 100 units above the
		// vertical centre.
		fundoBolaRect = new Rect ((screenScale.width - fundoBola.width) / 2, (screenScale.height - fundoBola.height) / 2 - 100, fundoBola.width, fundoBola.height);
		bolaTextureRect = new Rect ((screenScale.width - bolaTexture.width) / 2, (screenScale.height - bolaTexture.height) / 2 - 100, bolaTexture.width, bolaTexture.height);
		// Uses the ball's size, moved 40 units left and 40 units above the ball.
		numeroNivelRect = new Rect ((screenScale.width - bolaTexture.width) / 2 - 40, (screenScale.height - bolaTexture.height) / 2 - 140, bolaTexture.width, bolaTexture.height);
		// Centred using the texture's size, but always drawn at 1024 by 1024.
		fundoInstrucoeslRect = new Rect ((screenScale.width - fundoInstrucoes.width) / 2, (screenScale.height - fundoInstrucoes.height) / 2 + 85, 1024, 1024);
		textoCarregarRect = new Rect((screenScale.width - 512)/2, screenScale.height / 2 + 220, 512, 50);

	}
	
	void OnGUI ()
	{
		Matrix4x4 initialMatrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS (screenScale.position, Quaternion.identity, screenScale.scaleVector);
		
		if (ecraMenu.selectedScreen == MenuScreen.CarregarNivel) {
			// desenhar fundo
			GUI.DrawTexture (fundoPaginaRect, fundoPagina);

			GUI.DrawTexture (fundoBolaRect, fundoBola);
			// The pivot is in real screen pixels, so the 100-unit upward offset of the ball is
			// multiplied by the vertical scale to line up with the scaled ball centre.
			pivotPoint = new Vector2(Screen.width / 2f, Screen.height / 2f - 100 * screenScale.scaleVector.y);
			// The matrix is saved so that the rotation applies only to the ball texture.
			Matrix4x4 oldGUI = GUI.matrix;
			GUIUtility.RotateAroundPivot(rotAngle, pivotPoint);
			rotAngle++;
			GUI.DrawTexture (bolaTextureRect, bolaTexture);
			GUI.matrix = oldGUI;

			// The light overlay is drawn after the matrix is restored, so it stays still over the
			// spinning ball.
			GUI.DrawTexture (bolaTextureRect, bolaLightTexture);
			GUI.DrawTexture(numeroNivelRect, numeroNivelTexture[persistantGameData.nivelJogo - 1]);

			GUI.DrawTexture (fundoInstrucoeslRect, fundoInstrucoes);

			if (objetivosNivel == null) {
				objetivosNivel = levelObjectives.GetObjectives();
			}
			int objetivosCount = objetivosNivel.Count;
			for(int i=0 ; i < objetivosCount ; i++){
				// The 150-unit band is split into equal slots, and each 50-unit label is centred
				// in its slot using integer division. With 3 objectives the slots are 50 units, so
				// the rows sit at +10, +60 and +110. With 2 objectives the slots are 75 units and
				// the offset is 12, so the rows sit at +22 and +97. With zero objectives the loop
				// never runs, so nothing is divided.
				GUI.Label(new Rect((screenScale.width - 846)/2, screenScale.height / 2 + 10 + i*(150/objetivosCount) + (150/objetivosCount -50)/2, 846, 50), objetivosNivel[i], lblInstrucoesJogo);
			}	

			GUI.Label(textoCarregarRect, LanguageHandler.Translate("a_carregar"), textoCarregarStyle);

		}
		GUI.matrix = initialMatrix;
	}
}
