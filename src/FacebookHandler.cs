/*
 * The player's Facebook session: login and logout, the name and id of the signed-in account, and
 * the posts and requests the game sends (share the game, brag a score, challenge or invite a
 * friend). A sent invite and a sent brag are recorded for the achievements. Kept across scene
 * loads; httpHandler talks to the game's score server.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using ZKWCryptoPlayerPrefs;

public class FacebookHandler : MonoBehaviour {
	public HttpHandler httpHandler = new HttpHandler();

	public string userName = string.Empty;
	public string userId = string.Empty;
	/// <summary>
	/// True once a login, or the session found at start, has finished.
	/// </summary>
	public bool loginCompleted = false;
	public bool friendsInvited;
	public bool friendChallenged;

	public static FacebookHandler instance;

	void Awake() {
		if(instance) {
			DestroyImmediate(gameObject);
		}
		else {
			DontDestroyOnLoad(gameObject);
			instance = this;
			friendsInvited = CryptoPlayerPrefs.GetInt("FacebookAmigosConvidados", 0) == 1;
			friendChallenged = CryptoPlayerPrefs.GetInt("FacebookAmigoDesafiado", 0) == 1;
			FB.Init(OnInitComplete);
		}
	}

	void OnInitComplete() {
		if(FB.IsLoggedIn) {
			SessaoIniciada();
		}
	}

	public bool isLoggedIn() {
		return FB.IsLoggedIn;
	}

	public string getAccessToken() {
		return FB.AccessToken ?? string.Empty;
	}

	public void Login() {
		FB.Login("email,publish_actions", OnLogin);
	}

	void OnLogin(FBResult result) {
		if(FB.IsLoggedIn) {
			SessaoIniciada();
		}
	}

	void SessaoIniciada() {
		userId = FB.UserId;
		FB.API("/me", OnMe);
	}

	void OnMe(FBResult result) {
		if(string.IsNullOrEmpty(result.Error)) {
			userName = (string)JObject.Parse(result.Text)["name"];
		}
		loginCompleted = true;
	}

	public void Logout() {
		FB.Logout();
		userName = string.Empty;
		userId = string.Empty;
		loginCompleted = false;
	}

	public void Feed() {
		FB.Feed(LanguageHandler.Translate("AVALIAR_APP_URL"), LanguageHandler.Translate("partilhar_nome"), LanguageHandler.Translate("partilhar_descricao"), null);
	}

	public void Brag(int score, int nivel) {
		FB.Feed(LanguageHandler.Translate("AVALIAR_APP_URL"), LanguageHandler.Translate("partilhar_nome"), TextoDesafio(score, nivel), OnDesafio);
	}

	public void BragToFriend(int score, int nivel, string fbid) {
		FB.AppRequest(TextoDesafio(score, nivel), new string[] { fbid }, LanguageHandler.Translate("pedido_titulo"), OnDesafio);
	}

	public void InviteFriend(string fbid) {
		FB.AppRequest(LanguageHandler.Translate("convite_mensagem"), new string[] { fbid }, LanguageHandler.Translate("pedido_titulo"), OnConvite);
	}

	public void InviteFriends() {
		FB.AppRequest(LanguageHandler.Translate("convite_mensagem"), null, LanguageHandler.Translate("pedido_titulo"), OnConvite);
	}

	string TextoDesafio(int score, int nivel) {
		// desafio_mensagem holds {0} for the score and {1} for the level.
		return string.Format(LanguageHandler.Translate("desafio_mensagem"), score, nivel);
	}

	void OnDesafio(FBResult result) {
		if(string.IsNullOrEmpty(result.Error)) {
			friendChallenged = true;
			CryptoPlayerPrefs.SetInt("FacebookAmigoDesafiado", 1);
			CryptoPlayerPrefs.Save();
		}
	}

	void OnConvite(FBResult result) {
		if(string.IsNullOrEmpty(result.Error)) {
			friendsInvited = true;
			CryptoPlayerPrefs.SetInt("FacebookAmigosConvidados", 1);
			CryptoPlayerPrefs.Save();
		}
	}
}
