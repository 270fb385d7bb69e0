/*
 * The game's 22 achievements, in GooglePlayGames.GetAchievementName's order. Progress is counted
 * in each achievement's own steps (1 for a done thing, saves, minutes played) up to its goal, from
 * the saved totals, the high scores and the Facebook session. CheckNewAchievements stores each
 * newly reached one as unlocked, queues a banner for it and asks Google Play to sync.
 */
using UnityEngine;
using System.Collections.Generic;
using ZKWCryptoPlayerPrefs;

public class Achievements : MonoBehaviour {
	public Texture iconeConquistaDesbloqueada;
	public Texture iconeConquistaBloqueada;

	public static Achievements instance;

	// 0-2 Facebook; 3-6 saves in a row; 7-11 saves; 12-15 minutes played; 16-20 levels
	// completed; 21 a level with three stars.
	private static readonly int[] objetivos = { 1, 1, 1, 10, 50, 100, 200, 100, 500, 1000, 5000, 10000, 30, 60, 120, 300, 1, 1, 1, 1, 1, 1 };
	private static readonly int[] niveisCompletados = { 1, 3, 5, 8, 10 };

	/// <summary>
	/// The same objects are handed out every time, so a screen holding the list sees new unlocks.
	/// </summary>
	private List<Achievement> listaConquistas = new List<Achievement>();

	public int Count {
		get { return objetivos.Length; }
	}

	void Awake() {
		if(instance) {
			DestroyImmediate(gameObject);
		}
		else {
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
	}

	public float GetAchievementProgress(int i) {
		if(Desbloqueada(i)) {
			return objetivos[i];
		}
		return Mathf.Min(Progresso(i), objetivos[i]);
	}

	public List<Achievement> GetAllAchievements() {
		for(int i = 0; i < Count; i++) {
			if(listaConquistas.Count <= i) {
				listaConquistas.Add(new Achievement());
			}
			listaConquistas[i].titulo = LanguageHandler.Translate("conquista_" + i + "_titulo");
			listaConquistas[i].descricao = LanguageHandler.Translate("conquista_" + i + "_descricao");
			listaConquistas[i].texture = Desbloqueada(i) ? iconeConquistaDesbloqueada : iconeConquistaBloqueada;
		}
		return listaConquistas;
	}

	public void CheckNewAchievements() {
		PopupHandler popupHandler = FindObjectOfType(typeof(PopupHandler)) as PopupHandler;
		bool novas = false;
		bool popups = false;

		for(int i = 0; i < Count; i++) {
			if(!Desbloqueada(i) && Progresso(i) >= objetivos[i]) {
				CryptoPlayerPrefs.SetInt("Conquista" + i, 1);
				novas = true;
				if(popupHandler) {
					popupHandler.QueueNewPopup(new Popup(LanguageHandler.Translate("conquista_" + i + "_titulo"), iconeConquistaDesbloqueada));
					popups = true;
				}
			}
		}

		if(novas) {
			CryptoPlayerPrefs.Save();
			GetAllAchievements();
		}
		if(popups) {
			popupHandler.StartShowingPopups();
		}

		GooglePlayGames googlePlayGames = FindObjectOfType(typeof(GooglePlayGames)) as GooglePlayGames;
		if(googlePlayGames) {
			googlePlayGames.ReportGameCenterAchievements();
		}
	}

	private bool Desbloqueada(int i) {
		return CryptoPlayerPrefs.GetInt("Conquista" + i, 0) == 1;
	}

	private float Progresso(int i) {
		PersistantGameData dados = PersistantGameData.instance;
		FacebookHandler facebookHandler = FacebookHandler.instance;

		if(i < 3) {
			if(!facebookHandler) {
				return 0;
			}
			bool feito = i == 0 ? facebookHandler.isLoggedIn() : (i == 1 ? facebookHandler.friendsInvited : facebookHandler.friendChallenged);
			return feito ? 1 : 0;
		}
		if(i < 7) {
			return dados.maxDefesasSeguidas;
		}
		if(i < 12) {
			return dados.rematesDefendidos;
		}
		if(i < 16) {
			return dados.tempoJogado / 60f;
		}
		// A level counts as completed once it has a star: LevelChecker passes a level exactly when
		// it earns one.
		List<HighScore> highScores = MyHighScores.instance.highScores;
		if(i < 21) {
			return highScores[niveisCompletados[i - 16] - 1].stars >= 1 ? 1 : 0;
		}
		foreach(HighScore highScore in highScores) {
			if(highScore.stars >= 3) {
				return 1;
			}
		}
		return 0;
	}
}
