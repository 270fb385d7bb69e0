/*
 * Draws the in-game score, multiplier, lives or saves counter, and target help markers from the
 * shared CurrentGameData, but only while the game state is Playing. Start finds the scene's
 * ScreenScale and lays out rects against its virtual width, so it must run before OnGUI. Each
 * OnGUI call swaps in a matrix built from that ScreenScale, draws in virtual coordinates, then
 * puts the earlier matrix back.
 */
using UnityEngine;

public class HUDisplay : MonoBehaviour
{
	public CurrentGameData currentGameData;
	
	public GUIStyle pontuacaoLabelStyle;
	public Texture textureVida;
	public Texture textureVidaVazia;
	public GUIStyle numeroDefesasFundoStyle;
	public GUIStyle defesasFeitasLabelStyle;
	public GUIStyle defesasObjetivoLabelStyle;
	public GUIStyle multiplicadorLabelStyle;
	public Texture textureHitHelp;
	
	private ScreenScale screenScale;
	private Rect pontuacaoArea;
	private Rect numeroDefesasFundoArea;
	private Rect defesasFeitasLabelArea;
	private Rect defesasObjetivoLabelArea;
	private Rect multiplicadorLabelArea;
	
	
	public void Start ()
	{
		// A ScreenScale must exist in the scene, or screenScale stays null and the layout below
		// throws.
		screenScale = (ScreenScale) FindObjectOfType(typeof(ScreenScale));
		
		// These areas hang off the right edge as width minus an offset; with width 1280 the score
		// area starts at x 1030, and its negative y lets the 256-high area reach above the top.
		pontuacaoArea = new Rect(screenScale.width-250, -85, 256, 256);
		numeroDefesasFundoArea = new Rect(screenScale.width-232, 85, 226, 76);
		defesasFeitasLabelArea = new Rect(screenScale.width-136, 85, 46, 76);
		defesasObjetivoLabelArea = new Rect(screenScale.width-72, 85, 46, 76);
		multiplicadorLabelArea = new Rect(screenScale.width-320, -21, 128, 128);
	}
	
	
	void OnGUI ()
	{
		Matrix4x4 originalCameraMatrix = GUI.matrix;
		// Scales and shifts every rect by the ScreenScale values; the matrix is restored at the
		// end so later GUI drawing this frame is not scaled twice.
		GUI.matrix = Matrix4x4.TRS(screenScale.position, Quaternion.identity, screenScale.scaleVector);
		
		if(currentGameData.gameState == GameState.Playing)
		{
			if(currentGameData.multiplicador > 1)
			{
				GUI.Label(multiplicadorLabelArea, "x"+currentGameData.multiplicador, multiplicadorLabelStyle);
			}
		
			GUI.Label(pontuacaoArea, "" + currentGameData.pontuacao, pontuacaoLabelStyle);
			
			if(currentGameData.gameEnd == GameEnd.Vidas)
			{
				// Icon i sits at width - i*63 - 10, so the row grows leftward: with width 1280,
				// icon 1 is at 1207 and icon 2 at 1144, and the 64-wide icons overlap by one
				// pixel. Icons up to vidasDisponives are full; the rest up to vidasMaximo are
				// empty.
				for(int i=1; i <= currentGameData.vidasMaximo; i++)
				{
					if(i <= currentGameData.vidasDisponives)
					{
						GUI.DrawTexture(new Rect(screenScale.width - (i*63) -10, 92, 64, 64), textureVida);
					}
					else
					{
						GUI.DrawTexture(new Rect(screenScale.width - (i*63) -10, 92, 64, 64), textureVidaVazia);
					}
				}
			}
			else
			{
				// Outside GameEnd.Vidas the lives row is replaced by a saves-made / saves-target
				// counter.
				GUI.Label(numeroDefesasFundoArea, "", numeroDefesasFundoStyle);
				GUI.Label(defesasFeitasLabelArea,  "" + currentGameData.rematesDefendidos, defesasFeitasLabelStyle);
				GUI.Label(defesasObjetivoLabelArea, "" + currentGameData.limiteRematesDefendidos, defesasObjetivoLabelStyle);
			}
			
			// Markers show while defesasSeguidas is under 3, or for three shots after
			// rematesFeitos passes desbloqueioAlvosDisponiveis: with that value at 10, shots 11,
			// 12 and 13.
			if(currentGameData.defesasSeguidas < 3 
				|| (currentGameData.rematesFeitos > currentGameData.desbloqueioAlvosDisponiveis &&
				 	currentGameData.rematesFeitos <= currentGameData.desbloqueioAlvosDisponiveis + 3))
			{
				GUI.DrawTexture(new Rect((screenScale.width / 4)-64, (screenScale.height - 200)/2, 128, 128), textureHitHelp);
				GUI.DrawTexture(new Rect(screenScale.width * 3/4-64, (screenScale.height - 200)/2, 128, 128), textureHitHelp);
			
				// The extra markers follow the same alvosDisponiveis limits that InputHandler puts
				// on the top and bottom touch zones.
				if(currentGameData.alvosDisponiveis > 2)
				{
					GUI.DrawTexture(new Rect((screenScale.width - 128)/2, (screenScale.height - 330)/2, 128, 128), textureHitHelp);
				}
				if(currentGameData.alvosDisponiveis > 3)
				{
					GUI.DrawTexture(new Rect((screenScale.width / 4)-128, screenScale.height - 150, 128, 128), textureHitHelp);
					GUI.DrawTexture(new Rect(screenScale.width * 3/4, screenScale.height - 150, 128, 128), textureHitHelp);
				}
			}
       	}
		
		GUI.matrix = originalCameraMatrix;
	}
}
