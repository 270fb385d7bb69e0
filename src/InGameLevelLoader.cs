/*
 * Shows the level loading screen while the state is LoadingLevel: a background, a ball spinning
 * around its centre, the level number badge, the level objectives and a translated loading label.
 * Start finds the ScreenScale and PersistantGameData in the scene and works out the fixed rects
 * centred on the virtual screen. OnGUI draws in that scaled space and fetches the objectives from
 * levelObjectives once, on its first call, then keeps them.
 */
using UnityEngine;

public class InGameLevelLoader : MonoBehaviour
{
	public CurrentGameData currentGameData;
	
	private PersistantGameData persistantGameData;
	private ScreenScale screenScale;
	public LevelObjectives levelObjectives;

	public Texture fundoPagina;
	public Texture fundoBola;
	public Texture bolaTexture;
	public Texture bolaLightTexture;
	public Texture fundoInstrucoes;
	/// <summary>
	/// Starts as ten null entries; OnGUI reads index nivelJogo - 1, so nivelJogo 1 uses element 0
	/// and values outside 1 to 10 throw.
	/// </summary>
	public System.Collections.Generic.List<Texture> numeroNivelTexture = new System.Collections.Generic.List<Texture>(new Texture[10]);
	public GUIStyle lblInstrucoesJogo;
	public GUIStyle textoCarregarStyle;
	
	private Rect fundoPaginaRect;
	private Rect fundoBolaRect;
	private Rect bolaTextureRect;
	private Rect numeroNivelRect;
	private Rect fundoInstrucoeslRect;
	private Rect textoCarregarRect;
	
	private float rotAngle;
	private Vector2 pivotPoint;
	
	private System.Collections.Generic.List<string> objetivosNivel;
	
	
	void Start ()
	{
		screenScale = (ScreenScale) FindObjectOfType(typeof(ScreenScale));
		persistantGameData = (PersistantGameData) FindObjectOfType(typeof(PersistantGameData));
		
		fundoPaginaRect = new Rect((screenScale.width - fundoPagina.width) / 2, (screenScale.height - fundoPagina.height) / 2, fundoPagina.width, fundoPagina.height);
		fundoBolaRect = new Rect((screenScale.width - fundoBola.width) / 2, ((screenScale.height - fundoBola.height) / 2) - 100, fundoBola.width, fundoBola.height);
		bolaTextureRect = new Rect((screenScale.width-bolaTexture.width)/2, ((screenScale.height-bolaTexture.height)/2)-100, bolaTexture.width, bolaTexture.height);
		// The level number sits 40 units left of and 40 above the ball's rect.
		numeroNivelRect = new Rect((((screenScale.width-bolaTexture.width)/2)-40), ((screenScale.height-bolaTexture.height)/2)-140, bolaTexture.width, bolaTexture.height);
		fundoInstrucoeslRect = new Rect((screenScale.width-fundoInstrucoes.width)/2, (screenScale.height-fundoInstrucoes.height)/2+85, 1024, 1024); 
		textoCarregarRect = new Rect((screenScale.width-512)/2, screenScale.height/2+220, 512, 50);
	}
	
	
	void OnGUI (){
		Matrix4x4 originalCameraMatrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(screenScale.position, Quaternion.identity, screenScale.scaleVector);
		
		if(currentGameData.gameState == GameState.LoadingLevel)
		{
			GUI.DrawTexture(fundoPaginaRect, fundoPagina);
			GUI.DrawTexture(fundoBolaRect, fundoBola);
			
			// The pivot is the screen centre raised by 100 virtual units turned into pixels,
			// matching the ball rect's -100 vertical offset.
			pivotPoint = new Vector2(Screen.width / 2f, (Screen.height / 2f)-(100 * screenScale.scaleVector.y));
            Matrix4x4 oldGUIMatrix = GUI.matrix;
            GUIUtility.RotateAroundPivot(rotAngle, pivotPoint);
            // The angle rises one degree per OnGUI call, not per second, so the spin speed follows
            // how often OnGUI runs.
            rotAngle = rotAngle + 1;
			GUI.DrawTexture(bolaTextureRect, bolaTexture);
			// Restoring the matrix here limits the rotation to the ball; the light overlay is
			// drawn upright on the same rect.
			GUI.matrix = oldGUIMatrix;
			GUI.DrawTexture(bolaTextureRect, bolaLightTexture);
			
			GUI.DrawTexture (numeroNivelRect, numeroNivelTexture [persistantGameData.nivelJogo - 1]);
			GUI.DrawTexture(fundoInstrucoeslRect, fundoInstrucoes);
			
			if(objetivosNivel == null)
			{
				objetivosNivel = levelObjectives.GetObjectives();
			}
			
			int size= objetivosNivel.Count;
			for(int i=0; i< size; i++)
			{
				// The 150-unit band below the centre is split into one row per objective using
				// integer division, and each 50-high label is centred in its row. With 2
				// objectives the rows are 75 high and the offset is 12; with 3 they are 50 high
				// and the offset is 0. An empty list draws nothing.
				GUI.Label(new Rect((screenScale.width-846)/2, (((screenScale.height/2)+10) + (i * (150/size)) + (((150/size)-50)/2)), 846, 50), objetivosNivel[i], lblInstrucoesJogo);
			}
			
			GUI.Label(textoCarregarRect, LanguageHandler.Translate("a_carregar"), textoCarregarStyle);
		}
		
		GUI.matrix = originalCameraMatrix;
	}
}
