/*
 * Plays a two-second end-of-game effect while the state is FinishAnimation: a centred image grows,
 * a label shows whether the level was completed, and the finish menu's coroutine is started once.
 * When the time is up the state becomes Finished and Time.timeScale drops to 0.
 */
using UnityEngine;
public class GameFinishAnimation : MonoBehaviour
{
	public CurrentGameData currentGameData;
	
	public GameFinishedMenu gameFinishedMenu;
	
	public LevelChecker levelChecker;
	
	public Texture imgFimJogo;
	
	public GUIStyle textoFimJogoStyle;
	
	private ScreenScale screenScale;
	
	private Rect efeitoFundoArea;
	
	private Rect textoFrenteArea;
	
	private float tempoFimJogo;
	
	private float contadorTempo;
	
	private bool chamouFuncaoTerminarJogo;
	
	public float imageSizeFactor;
	
	private void Start()
	{
		screenScale = (ScreenScale)FindObjectOfType(typeof(ScreenScale));
		tempoFimJogo = 2f;
		contadorTempo = 0f;
		chamouFuncaoTerminarJogo = false;
		textoFrenteArea = new Rect((screenScale.width - 512f) / 2f, (screenScale.height - 512f) / 2f, 512f, 512f);
	}
	
	private void FixedUpdate()
	{
		if (currentGameData.gameState == GameState.FinishAnimation)
		{
			// Reduces to contadorTempo / 2 + 0.2: 0.2 on the first step, 0.7 at 1 s, reaching 1 at
			// 1.6 s and then held there by the clamp.
			imageSizeFactor = 1f - (tempoFimJogo - contadorTempo) / tempoFimJogo + 0.2f;
			if (imageSizeFactor > 1f)
			{
				imageSizeFactor = 1f;
			}
			efeitoFundoArea = new Rect((screenScale.width - imgFimJogo.width * imageSizeFactor) / 2f, (screenScale.height - imgFimJogo.height * imageSizeFactor) / 2f, imgFimJogo.width * imageSizeFactor, imgFimJogo.height * imageSizeFactor);
			contadorTempo += Time.fixedDeltaTime;
			if (contadorTempo >= tempoFimJogo)
			{
				currentGameData.SetGameState(GameState.Finished);
				// With Time.timeScale at 0, FixedUpdate stops being called.
				Time.timeScale = 0f;
			}
			if (!chamouFuncaoTerminarJogo)
			{
				chamouFuncaoTerminarJogo = true;
				StartCoroutine(gameFinishedMenu.FinishGame());
			}
		}
	}

	private void OnGUI()
	{
		// The matrix maps rects laid out in screenScale's width and height onto the screen;
		// restoring it afterwards leaves other OnGUI drawing unaffected.
		Matrix4x4 matrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(screenScale.position, Quaternion.identity, screenScale.scaleVector);
		if (currentGameData.gameState == GameState.FinishAnimation)
		{
			GUI.DrawTexture(efeitoFundoArea, imgFimJogo);
			if (levelChecker.isLevelCompleted())
			{
				GUI.Label(textoFrenteArea, LanguageHandler.Translate("nivel_concluido"), textoFimJogoStyle);
			}
			else
			{
				GUI.Label(textoFrenteArea, LanguageHandler.Translate("tente_de_novo"), textoFimJogoStyle);
			}
		}
		GUI.matrix = matrix;
	}
}
