/*
 * Holds the settings and running counters of one game: Start fills in defaults, reads the chosen
 * level from PersistantGameData and lets IniciarNivel overwrite the defaults for levels 1 to 10.
 * Other components read and change the public fields during play, UsePowerUp adjusts them once per
 * power-up, and FinishGame adds the game's totals to PersistantGameData and saves them. The game
 * state can only be changed through SetGameState, which also logs a screen name to Google
 * Analytics when an instance exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class CurrentGameData : MonoBehaviour
{
	private PersistantGameData persistantGameData;

	private PowerUpsManager powerUpsManager;

	public float timeScale;

	public float incrementoTimeScale;

	public int incrementoTimeScaleStep;

	public PowerUp powerUpWon;

	public int vidasDisponives;

	public int vidasMaximo;

	public int limiteRematesDefendidos;

	public int pontuacao;

	public float multiplicador;

	public float incrementoMultiplicador;

	public int incrementoMultiplicadorStep;

	public int pontoPorRemate;

	public int rematesFeitos;

	public int rematesDefendidos;

	public int rematesFalhados;

	public int defesasSeguidas;

	public float tempoDeJogo;

	public float tempoEmPausa;

	public int alvosDisponiveis;

	public int desbloqueioAlvosDisponiveis;

	public bool lancarLixo;

	public float frequenciaLancamentoLixo;

	public int nivel;

	/// <summary>
	/// Tracks which power-ups have been spent this game; only Pontos, Vida and Velocidade are added
	/// as keys.
	/// </summary>
	public Dictionary<PowerUp, bool> usedPowerUps;

	public GameEnd gameEnd;

	private GameState _gameState;

	/// <summary>
	/// Read-only; _gameState is assigned only in SetGameState, so each state change passes through
	/// its logging.
	/// </summary>
	public GameState gameState
	{
		get { return _gameState; }
	}

	private void Start()
	{
		// Both lookups must find an object in the scene: persistantGameData is dereferenced at the
		// end of Start, powerUpsManager in UsePowerUp.
		persistantGameData = (PersistantGameData)FindObjectOfType(typeof(PersistantGameData));
		powerUpsManager = (PowerUpsManager)FindObjectOfType(typeof(PowerUpsManager));
		pontuacao = 0;
		tempoDeJogo = 0f;
		tempoEmPausa = 0f;
		defesasSeguidas = 0;
		powerUpWon = PowerUp.NULL;
		usedPowerUps = new Dictionary<PowerUp, bool>();
		usedPowerUps.Add(PowerUp.Pontos, false);
		usedPowerUps.Add(PowerUp.Vida, false);
		usedPowerUps.Add(PowerUp.Velocidade, false);
		// This replaces the 0 set above, and StartMenu sets it again when play starts. FinishGame
		// subtracts this value from tempoDeJogo.
		tempoEmPausa = Time.realtimeSinceStartup;
		alvosDisponiveis = 3;
		timeScale = 0.6f;
		incrementoTimeScale = 0.03f;
		vidasMaximo = 5;
		limiteRematesDefendidos = 100;
		multiplicador = 1f;
		incrementoMultiplicador = 0.02f;
		incrementoMultiplicadorStep = 2;
		pontoPorRemate = 10;
		desbloqueioAlvosDisponiveis = 30;
		lancarLixo = false;
		frequenciaLancamentoLixo = 0.33333334f;
		// Set after vidasMaximo so the available count starts at the maximum; each level case
		// repeats this order.
		vidasDisponives = vidasMaximo;
		gameEnd = GameEnd.Vidas;
		// nivel is set before SetGameState so the ReadyToPlay log names the right level;
		// IniciarNivel then replaces the defaults above, except for levels outside 1 to 10, which
		// keep them.
		nivel = persistantGameData.nivelJogo;
		SetGameState(GameState.ReadyToPlay);
		IniciarNivel(nivel);
	}
	
	/// <summary>
	/// Each case sets the same group of fields. The levels with gameEnd Remates set vidasMaximo to
	/// 0 and a positive limiteRematesDefendidos; the Vidas levels set vidasMaximo to 3 and
	/// limiteRematesDefendidos to 0 or 10. Fields not listed in a case, such as pontuacao and
	/// tempoEmPausa, keep what Start gave them.
	/// </summary>
	private void IniciarNivel(int aNivel)
	{
		nivel = aNivel;
		switch (nivel)
		{
		case 1:
			alvosDisponiveis = 2;
			timeScale = 0.6f;
			incrementoTimeScale = 0f;
			incrementoTimeScaleStep = 0;
			vidasMaximo = 0;
			vidasDisponives = vidasMaximo;
			limiteRematesDefendidos = 10;
			multiplicador = 1f;
			incrementoMultiplicador = 2f;
			incrementoMultiplicadorStep = 3;
			pontoPorRemate = 10;
			desbloqueioAlvosDisponiveis = 100000;
			lancarLixo = false;
			frequenciaLancamentoLixo = 0.33333334f;
			gameEnd = GameEnd.Remates;
			break;
		case 2:
			alvosDisponiveis = 2;
			timeScale = 0.75f;
			incrementoTimeScale = 0f;
			incrementoTimeScaleStep = 0;
			vidasMaximo = 0;
			vidasDisponives = vidasMaximo;
			limiteRematesDefendidos = 20;
			multiplicador = 1f;
			incrementoMultiplicador = 2f;
			incrementoMultiplicadorStep = 5;
			pontoPorRemate = 10;
			desbloqueioAlvosDisponiveis = 10000;
			lancarLixo = false;
			frequenciaLancamentoLixo = 0.33333334f;
			gameEnd = GameEnd.Remates;
			break;
		case 3:
			alvosDisponiveis = 2;
			timeScale = 0.6f;
			incrementoTimeScale = 0.02f;
			incrementoTimeScaleStep = 10;
			vidasMaximo = 3;
			vidasDisponives = vidasMaximo;
			limiteRematesDefendidos = 0;
			multiplicador = 1f;
			incrementoMultiplicador = 2f;
			incrementoMultiplicadorStep = 10;
			pontoPorRemate = 10;
			desbloqueioAlvosDisponiveis = 100000;
			lancarLixo = true;
			frequenciaLancamentoLixo = 0.2f;
			gameEnd = GameEnd.Vidas;
			break;
		case 4:
			alvosDisponiveis = 2;
			timeScale = 0.75f;
			incrementoTimeScale = 0.01f;
			incrementoTimeScaleStep = 10;
			vidasMaximo = 3;
			vidasDisponives = vidasMaximo;
			limiteRematesDefendidos = 0;
			multiplicador = 1f;
			incrementoMultiplicador = 2f;
			incrementoMultiplicadorStep = 10;
			pontoPorRemate = 10;
			desbloqueioAlvosDisponiveis = 10000;
			lancarLixo = true;
			frequenciaLancamentoLixo = 0.5f;
			gameEnd = GameEnd.Vidas;
			break;
		case 5:
			alvosDisponiveis = 3;
			timeScale = 0.6f;
			incrementoTimeScale = 0f;
			incrementoTimeScaleStep = 0;
			vidasMaximo = 0;
			vidasDisponives = vidasMaximo;
			limiteRematesDefendidos = 20;
			multiplicador = 1f;
			incrementoMultiplicador = 2f;
			incrementoMultiplicadorStep = 10;
			pontoPorRemate = 10;
			desbloqueioAlvosDisponiveis = 10000;
			lancarLixo = false;
			frequenciaLancamentoLixo = 0.33333334f;
			gameEnd = GameEnd.Remates;
			break;
		case 6:
			alvosDisponiveis = 3;
			timeScale = 0.6f;
			incrementoTimeScale = 0.02f;
			incrementoTimeScaleStep = 10;
			vidasMaximo = 3;
			vidasDisponives = vidasMaximo;
			limiteRematesDefendidos = 0;
			multiplicador = 1f;
			incrementoMultiplicador = 2f;
			incrementoMultiplicadorStep = 10;
			pontoPorRemate = 10;
			desbloqueioAlvosDisponiveis = 10000;
			lancarLixo = true;
			frequenciaLancamentoLixo = 0.33333334f;
			gameEnd = GameEnd.Vidas;
			break;
		case 7:
			alvosDisponiveis = 3;
			timeScale = 0.75f;
			incrementoTimeScale = 0.01f;
			incrementoTimeScaleStep = 20;
			vidasMaximo = 3;
			vidasDisponives = vidasMaximo;
			limiteRematesDefendidos = 0;
			multiplicador = 1f;
			incrementoMultiplicador = 2f;
			incrementoMultiplicadorStep = 10;
			pontoPorRemate = 10;
			desbloqueioAlvosDisponiveis = 10000;
			lancarLixo = true;
			frequenciaLancamentoLixo = 0.33333334f;
			gameEnd = GameEnd.Vidas;
			break;
		case 8:
			alvosDisponiveis = 5;
			timeScale = 0.6f;
			incrementoTimeScale = 0f;
			incrementoTimeScaleStep = 0;
			vidasMaximo = 0;
			vidasDisponives = vidasMaximo;
			limiteRematesDefendidos = 30;
			multiplicador = 1f;
			incrementoMultiplicador = 2f;
			incrementoMultiplicadorStep = 10;
			pontoPorRemate = 10;
			desbloqueioAlvosDisponiveis = 10000;
			lancarLixo = true;
			frequenciaLancamentoLixo = 0.33333334f;
			gameEnd = GameEnd.Remates;
			break;
		case 9:
			alvosDisponiveis = 5;
			timeScale = 0.7f;
			incrementoTimeScale = 0.01f;
			incrementoTimeScaleStep = 10;
			vidasMaximo = 3;
			vidasDisponives = vidasMaximo;
			limiteRematesDefendidos = 10;
			multiplicador = 1f;
			incrementoMultiplicador = 2f;
			incrementoMultiplicadorStep = 10;
			pontoPorRemate = 10;
			desbloqueioAlvosDisponiveis = 10000;
			lancarLixo = true;
			frequenciaLancamentoLixo = 0.25f;
			gameEnd = GameEnd.Vidas;
			break;
		case 10:
			alvosDisponiveis = 5;
			timeScale = 0.6f;
			incrementoTimeScale = 0.02f;
			incrementoTimeScaleStep = 10;
			vidasMaximo = 3;
			vidasDisponives = vidasMaximo;
			limiteRematesDefendidos = 10;
			multiplicador = 1f;
			incrementoMultiplicador = 2f;
			incrementoMultiplicadorStep = 10;
			pontoPorRemate = 10;
			desbloqueioAlvosDisponiveis = 100000;
			lancarLixo = true;
			frequenciaLancamentoLixo = 0.33333334f;
			gameEnd = GameEnd.Vidas;
			break;
		}
	}
	
	/// <summary>
	/// Applies a power-up at most once per game and returns whether it took effect. powerUp must be
	/// one of the three keys added in Start, or the dictionary indexer throws.
	/// PowerUpsManager.UsePowerUp is only asked when the power-up is still unused, because
	/// &amp;&amp; stops at the first false.
	/// </summary>
	public bool UsePowerUp(PowerUp powerUp)
	{
		// Pontos is only allowed on the levels that end on lives.
		if (powerUp == PowerUp.Pontos && gameEnd != GameEnd.Vidas)
		{
			return false;
		}
		if (!usedPowerUps[powerUp] && powerUpsManager.UsePowerUp(powerUp))
		{
			usedPowerUps[powerUp] = true;
			if (powerUp == PowerUp.Pontos)
			{
				// Every level sets pontoPorRemate to 10, so this makes it 20.
				pontoPorRemate *= 2;
			}
			else if (powerUp == PowerUp.Velocidade)
			{
				// On level 3, for example, incrementoTimeScale goes from 0.02 to 0.01 and
				// timeScale from 0.6 to 0.45; Time.timeScale itself is not set here.
				incrementoTimeScale /= 2f;
				timeScale *= 0.75f;
			}
			else if (powerUp == PowerUp.Vida)
			{
				// Raises the maximum by two and refills to it, so 3 becomes 5 on the Vidas levels.
				vidasMaximo += 2;
				vidasDisponives = vidasMaximo;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds this game's counters to the persistent totals, raises the per-game records only when
	/// beaten, and calls SaveData last so every change above is included.
	/// </summary>
	public void FinishGame()
	{
		persistantGameData.rematesFeitos += rematesFeitos;
		persistantGameData.rematesDefendidos += rematesDefendidos;
		persistantGameData.rematesFalhados += rematesFalhados;
		persistantGameData.totalPontos += pontuacao;
		persistantGameData.tempoJogado += tempoDeJogo - tempoEmPausa;
		persistantGameData.jogosFeitos++;
		// Strict < keeps the stored record on a tie.
		if (persistantGameData.maxRematesNumJogo < rematesFeitos)
		{
			persistantGameData.maxRematesNumJogo = rematesFeitos;
		}
		if (persistantGameData.maxPontosNumJogo < pontuacao)
		{
			persistantGameData.maxPontosNumJogo = pontuacao;
		}
		persistantGameData.SaveData();
	}

	/// <summary>
	/// Logs only for the four states named below; any other state, such as FinishAnimation, is
	/// stored without a log. The if checks skip logging when there is no GoogleAnalytics instance.
	/// </summary>
	public void SetGameState(GameState gameState)
	{
		_gameState = gameState;
		if (_gameState == GameState.ReadyToPlay)
		{
			if (GoogleAnalytics.instance)
				GoogleAnalytics.instance.LogScreen("Pronto a Jogar Nivel " + nivel);
		}
		else if (_gameState == GameState.Playing)
		{
			if (GoogleAnalytics.instance)
				GoogleAnalytics.instance.LogScreen("A Jogar");
		}
		else if (_gameState == GameState.Paused)
		{
			if (GoogleAnalytics.instance)
				GoogleAnalytics.instance.LogScreen("Ecra de Pausa");
		}
		else if (_gameState == GameState.Finished)
		{
			if (GoogleAnalytics.instance)
				GoogleAnalytics.instance.LogScreen("Ecra de Fim de Jogo");
		}
	}
}
