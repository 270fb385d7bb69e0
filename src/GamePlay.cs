/*
 * Applies match rules. Every shot, save and miss is reported through BallShoot, BallDefended or
 * BallFailed, which update counters in CurrentGameData. EndGame plays the victory or defeat sound
 * and switches the state to FinishAnimation. The level comes from PersistantGameData in Start. A
 * game ends when enough shots are saved in Remates mode, or when lives run out in Vidas mode.
 */
using UnityEngine;

public class GamePlay : MonoBehaviour {
	
	private PersistantGameData persistantGameData;
	private GameSettings gameSettings;
	public CurrentGameData currentGameData;
	public GameFinishedMenu gameFinishedMenu;
	public LevelChecker levelChecker;
	
	public static int screenAdOffset = 0;
	
	// Use this for initialization
	void Start ()
	{	
		gameSettings = FindObjectOfType(typeof(GameSettings)) as GameSettings;
		persistantGameData = FindObjectOfType(typeof(PersistantGameData)) as PersistantGameData;
		currentGameData.nivel = persistantGameData.nivelJogo;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
		// Also while paused: the pause is added to tempoEmPausa, so it must reach tempoDeJogo too.
		if(currentGameData.gameState == GameState.Playing || currentGameData.gameState == GameState.Paused) {
			currentGameData.tempoDeJogo = Time.realtimeSinceStartup;
		}

	}
	
	public void BallShoot() {
		// Mudar a velocidade do jogo (vai auxentando confome os remates)
		Time.timeScale = currentGameData.timeScale;
		currentGameData.rematesFeitos ++;
		
		// The step must be positive to avoid modulo by zero. Example: step 5, increment 0.1, scale
		// 1 gives 1.1 on the fifth shot and 1.2 on the tenth.
		if(currentGameData.rematesFeitos > 0 && currentGameData.incrementoTimeScaleStep > 0 && currentGameData.rematesFeitos % currentGameData.incrementoTimeScaleStep == 0) {
			currentGameData.timeScale += currentGameData.incrementoTimeScale;
			Time.timeScale = currentGameData.timeScale;
		}
		
		Time.timeScale = currentGameData.timeScale;
		
		// Once shots exceed the unlock count, five targets become available and stay so.
		if(currentGameData.rematesFeitos > currentGameData.desbloqueioAlvosDisponiveis) {
			currentGameData.alvosDisponiveis = 5;
		}
		
		// Mudar o incremento
		if(currentGameData.defesasSeguidas > 0 && currentGameData.incrementoMultiplicadorStep > 0 && currentGameData.defesasSeguidas % currentGameData.incrementoMultiplicadorStep == 0) {
			
			// The first raise is 1 and later ones are 2, so the multiplier goes 1 → 2 → 4 → 6. The
			// streak is checked at the next shot, because BallDefended raises it.
			if(currentGameData.multiplicador == 1f) {
				currentGameData.incrementoMultiplicador = 1f;
			} else {
				currentGameData.incrementoMultiplicador = 2f;
			}
			
			currentGameData.multiplicador += currentGameData.incrementoMultiplicador;
		}
		
	}
	
	public void BallDefended() {
		currentGameData.rematesDefendidos++;
		// Example: 10 points per shot at multiplier 2 adds 20; the product is rounded to an int.
		currentGameData.pontuacao += Mathf.RoundToInt(currentGameData.pontoPorRemate * currentGameData.multiplicador);
		currentGameData.defesasSeguidas ++;
		
		// An equality test, so the end fires once when the limit is reached.
		if(currentGameData.gameEnd == GameEnd.Remates && currentGameData.rematesDefendidos == currentGameData.limiteRematesDefendidos) {
			EndGame(levelChecker.isLevelCompleted());
		}
	}
	
	public void BallFailed() {
		currentGameData.rematesFalhados++;
		
		// Vibrate if the settings allow it
		if(gameSettings.vibration) {
			Handheld.Vibrate();
		}
		
		// Guardar as maiores defesas seguidas
		if(persistantGameData.maxDefesasSeguidas < currentGameData.defesasSeguidas) {
			persistantGameData.maxDefesasSeguidas = currentGameData.defesasSeguidas;
		}
		
		// Reset -> 0 defesas e 1 multiplicacador
		currentGameData.defesasSeguidas = 0;
		currentGameData.multiplicador = 1f;
		currentGameData.incrementoMultiplicador = 1f;
		
		if(currentGameData.gameEnd == GameEnd.Remates) {
			// Only Remates mode loses points on a miss, clamped at 0.
			currentGameData.pontuacao -= currentGameData.pontoPorRemate;
			if(currentGameData.pontuacao < 0) {
				currentGameData.pontuacao = 0;
			}
		}
		
		if(currentGameData.gameEnd == GameEnd.Vidas) {
			currentGameData.vidasDisponives--;
			
			// Lives are decremented before the test, so the game ends on the miss that reaches 0.
			if(currentGameData.vidasDisponives == 0) {
				EndGame(levelChecker.isLevelCompleted());
			}
		}
	}
	
	/// <summary>
	/// The victory flag only chooses the sound. The streak record is saved here too, because a game
	/// ending on a save never reaches BallFailed.
	/// </summary>
	private void EndGame(bool victory) {
		
		// Guardar as maiores defesas seguidas
		if(persistantGameData.maxDefesasSeguidas < currentGameData.defesasSeguidas) {
			persistantGameData.maxDefesasSeguidas = currentGameData.defesasSeguidas;
		}
			
		AudioHandler.instance.StopCrowd();
		AudioHandler.instance.StopAllSounds();
		if(victory) {
			AudioHandler.instance.au_gameEndVictory.Play();
		} else {
			AudioHandler.instance.au_gameEndDefeat.Play();
		}
		currentGameData.SetGameState(GameState.FinishAnimation);
	}
}
