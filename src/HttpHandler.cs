/*
 * Talks to the game's score server: SetAndGetScore sends the player's score and stars for a level
 * and reads back that level's ranking of the player and friends into scoreList. A failure (no
 * answer, an error, a bad answer) comes back as one entry with error filled. The server's address
 * is the GK_SCORE_SERVER setting, by default this machine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class HttpHandler {
	public List<FriendData> scoreList = new List<FriendData>();

	public IEnumerator SetAndGetScore(string userId, int score, int stars, int level) {
		string servidor = Environment.GetEnvironmentVariable("GK_SCORE_SERVER");
		if(string.IsNullOrEmpty(servidor)) {
			servidor = "http://127.0.0.1:8085";
		}
		string url = servidor.TrimEnd('/') + "/score?fbid=" + Uri.EscapeDataString(userId) + "&level=" + level + "&score=" + score + "&stars=" + stars;

		WWW www = new WWW(url);
		yield return www;

		List<FriendData> lista = null;
		string erro = www.error;
		if(string.IsNullOrEmpty(erro)) {
			try {
				lista = JsonConvert.DeserializeObject<List<FriendData>>(www.text);
			}
			catch(JsonException e) {
				erro = e.Message;
			}
			if(lista == null && string.IsNullOrEmpty(erro)) {
				erro = "Empty answer from the score server";
			}
		}
		if(!string.IsNullOrEmpty(erro)) {
			FriendData falha = new FriendData();
			falha.error = erro;
			lista = new List<FriendData>();
			lista.Add(falha);
		}
		scoreList = lista;
	}
}
