/*
 * Shows the menu loading screen while the state is LoadingMenu: a background, a spinning ball with
 * an upright light overlay, and a translated loading label. Start finds the ScreenScale and lays
 * out the rects. OnGUI draws them in that scaled space, turning the ball one degree per call
 * around a pivot that matches the ball rect.
 */
using UnityEngine;

public class InGameMenuLoader : MonoBehaviour
{
	public CurrentGameData currentGameData;
	
	private ScreenScale screenScale;
	public Texture fundoPagina;
	public Texture fundoBola;
	public Texture bolaTexture;
	public Texture bolaLightTexture;
	public GUIStyle textoCarregarStyle;
	
	private Rect fundoPaginaRect;
	private Rect fundoBolaRect;
	private Rect bolaTextureRect;
	private Rect fundoLoaderRect;
	private Rect barraLoaderRect;
	private Rect textoCarregarRect;
	
	private float rotAngle;
	private Vector2 pivotPoint;
	
	
	void Start ()
	{
		screenScale = (ScreenScale) FindObjectOfType(typeof(ScreenScale));
		
		fundoPaginaRect = new Rect((screenScale.width - fundoPagina.width) / 2, (screenScale.height - fundoPagina.height) / 2, fundoPagina.width, fundoPagina.height);
		fundoBolaRect = new Rect((screenScale.width - fundoBola.width) / 2, ((screenScale.height - fundoBola.height) / 2) - 100, fundoBola.width, fundoBola.height);
		bolaTextureRect = new Rect((screenScale.width-bolaTexture.width)/2, ((screenScale.height-bolaTexture.height)/2)-100, bolaTexture.width, bolaTexture.height);
		// The label sits 170 units below the centre, 50 units higher than on the level loader,
		// which has an instructions panel here.
		textoCarregarRect = new Rect((screenScale.width-512)/2, screenScale.height/2+170, 512, 50);
	}
	
	
	void OnGUI ()
	{
		Matrix4x4 originalCameraMatrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(screenScale.position, Quaternion.identity, screenScale.scaleVector);
		
		if(currentGameData.gameState == GameState.LoadingMenu)
		{
			GUI.DrawTexture(fundoPaginaRect, fundoPagina); 
			GUI.DrawTexture(fundoBolaRect, fundoBola); 
			
			// The pivot is the screen centre in pixels, raised by the ball's 100-unit offset
			// scaled to match.
			pivotPoint = new Vector2(Screen.width / 2f, (Screen.height / 2f) - (100 * screenScale.scaleVector.y));
            Matrix4x4 oldGUIMatrix = GUI.matrix;
            GUIUtility.RotateAroundPivot(rotAngle, pivotPoint);
            rotAngle = rotAngle + 1;
			GUI.DrawTexture(bolaTextureRect, bolaTexture);
			// Put back before the overlay so that only the ball rotates.
			GUI.matrix = oldGUIMatrix;
			
			GUI.DrawTexture(bolaTextureRect, bolaLightTexture); 
			GUI.Label(textoCarregarRect, LanguageHandler.Translate("a_carregar"), textoCarregarStyle);
		}
		
		GUI.matrix = originalCameraMatrix;
	}
}
