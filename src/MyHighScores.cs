/*
 * The best score and stars of each of the ten levels (index = level - 1) and which levels are
 * still locked; level 1 never is. Kept across scene loads and saved on every change. A new score
 * is also reported to the level's Google Play leaderboard.
 */
using UnityEngine;
using System.Collections.Generic;
using ZKWCryptoPlayerPrefs;

public class MyHighScores : MonoBehaviour {
	public List<HighScore> highScores;

	public static MyHighScores instance;

	void Awake() {
		if(instance) {
			DestroyImmediate(gameObject);
		}
		else {
			DontDestroyOnLoad(gameObject);
			instance = this;
			LoadHighScores();
		}
	}

	void LoadHighScores() {
		highScores = new List<HighScore>();
		for(int i = 0; i < 10; i++) {
			HighScore highScore = new HighScore();
			highScore.score = CryptoPlayerPrefs.GetInt("HighScorePontos" + (i + 1), 0);
			highScore.stars = CryptoPlayerPrefs.GetInt("HighScoreEstrelas" + (i + 1), 0);
			highScore.locked = i > 0 && CryptoPlayerPrefs.GetInt("NivelBloqueado" + (i + 1), 1) == 1;
			highScores.Add(highScore);
		}
	}

	void SaveHighScores() {
		for(int i = 0; i < highScores.Count; i++) {
			CryptoPlayerPrefs.SetInt("HighScorePontos" + (i + 1), highScores[i].score);
			CryptoPlayerPrefs.SetInt("HighScoreEstrelas" + (i + 1), highScores[i].stars);
			CryptoPlayerPrefs.SetInt("NivelBloqueado" + (i + 1), highScores[i].locked ? 1 : 0);
		}
		CryptoPlayerPrefs.Save();
	}

	public void AddHighScore(int nivel, int pontuacao, int estrelas) {
		HighScore highScore = highScores[nivel - 1];
		if(pontuacao > highScore.score) {
			highScore.score = pontuacao;
		}
		if(estrelas > highScore.stars) {
			highScore.stars = estrelas;
		}
		SaveHighScores();

		GooglePlayGames googlePlayGames = FindObjectOfType(typeof(GooglePlayGames)) as GooglePlayGames;
		if(googlePlayGames) {
			googlePlayGames.ReportScore(pontuacao, nivel);
		}
	}

	public void UnlockLevel(int nivel) {
		// After level 10 there is no level to unlock.
		if(nivel < 1 || nivel > highScores.Count) {
			return;
		}
		highScores[nivel - 1].locked = false;
		SaveHighScores();
	}
}

public class HighScore {
	public int score;
	public int stars;
	public bool locked;
}
