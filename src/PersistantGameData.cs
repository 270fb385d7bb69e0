/*
 * The player's saved totals, kept across scene loads. Awake loads them (level 1 to play on a new
 * install) and SaveData writes them back. The first copy of a process marks the app's start: it
 * counts the launch and lets the main menu sign in to Google Play.
 */
using UnityEngine;
using ZKWCryptoPlayerPrefs;

public class PersistantGameData : MonoBehaviour {
	public int nivelJogo;
	public int rematesFeitos;
	public int rematesDefendidos;
	public int rematesFalhados;
	public int totalPontos;
	/// <summary>
	/// Seconds.
	/// </summary>
	public float tempoJogado;
	public int jogosFeitos;
	public int maxRematesNumJogo;
	public int maxPontosNumJogo;
	public int maxDefesasSeguidas;

	public static PersistantGameData instance;

	void Awake() {
		if(instance) {
			DestroyImmediate(gameObject);
		}
		else {
			DontDestroyOnLoad(gameObject);
			instance = this;

			// Plain PlayerPrefs, as DrawMainMenu reads the count.
			PlayerPrefs.SetInt("NumeroExecucoesJogo", PlayerPrefs.GetInt("NumeroExecucoesJogo", 0) + 1);
			PlayerPrefs.Save();
			DrawMainMenu.startingAppFirstTime = true;

			LoadData();
		}
	}

	void LoadData() {
		nivelJogo = CryptoPlayerPrefs.GetInt("nivelJogo", 1);
		rematesFeitos = CryptoPlayerPrefs.GetInt("rematesFeitos", 0);
		rematesDefendidos = CryptoPlayerPrefs.GetInt("rematesDefendidos", 0);
		rematesFalhados = CryptoPlayerPrefs.GetInt("rematesFalhados", 0);
		totalPontos = CryptoPlayerPrefs.GetInt("totalPontos", 0);
		tempoJogado = CryptoPlayerPrefs.GetFloat("tempoJogado", 0f);
		jogosFeitos = CryptoPlayerPrefs.GetInt("jogosFeitos", 0);
		maxRematesNumJogo = CryptoPlayerPrefs.GetInt("maxRematesNumJogo", 0);
		maxPontosNumJogo = CryptoPlayerPrefs.GetInt("maxPontosNumJogo", 0);
		maxDefesasSeguidas = CryptoPlayerPrefs.GetInt("maxDefesasSeguidas", 0);
	}

	public void SaveData() {
		CryptoPlayerPrefs.SetInt("nivelJogo", nivelJogo);
		CryptoPlayerPrefs.SetInt("rematesFeitos", rematesFeitos);
		CryptoPlayerPrefs.SetInt("rematesDefendidos", rematesDefendidos);
		CryptoPlayerPrefs.SetInt("rematesFalhados", rematesFalhados);
		CryptoPlayerPrefs.SetInt("totalPontos", totalPontos);
		CryptoPlayerPrefs.SetFloat("tempoJogado", tempoJogado);
		CryptoPlayerPrefs.SetInt("jogosFeitos", jogosFeitos);
		CryptoPlayerPrefs.SetInt("maxRematesNumJogo", maxRematesNumJogo);
		CryptoPlayerPrefs.SetInt("maxPontosNumJogo", maxPontosNumJogo);
		CryptoPlayerPrefs.SetInt("maxDefesasSeguidas", maxDefesasSeguidas);
		CryptoPlayerPrefs.Save();
	}
}
