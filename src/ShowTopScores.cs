/*
 * The online ranking of one level (nivelGlobal) on the PontuacaoOnline screen, drawn as the
 * results screen draws its friends' part: loading text, connection error with retry, the login
 * button while logged out, or the rows of the player and friends (name, score, medal or
 * position). The ranking is fetched with the player's best score and stars for that level. The
 * player's row brags; a later row challenges a friend who plays or invites one who doesn't.
 * ShowHighscores sets the level and clears the three flags when it opens this screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShowTopScores : MonoBehaviour {

	public MenuScreens ecraMenu;

	public int nivelGlobal;
	public bool listaPontuacaoAmigosProcessando;
	public bool listaPontuacaoAmigosPronta;
	public bool listaPontuacaoAmigosErro;

	/// <summary>
	/// Rows 0-2 use their own medal, every later row slot 3 with the position drawn over it.
	/// </summary>
	public List<Texture> medalhasImgs = new List<Texture>(new Texture[4]);
	public Texture fundoPagina;
	public Texture botaoBragImg;
	public Texture botaoInviteImg;

	public GUIStyle okBtnStyle;
	public GUIStyle tituloHighscoresLblStyle;
	public GUIStyle fundoLinhaPontuacaoStyle;
	public GUIStyle fundoLinhaPontuacaoJogadorStyle;
	public GUIStyle numeroLugarPontuacaoStyle;
	public GUIStyle facebookStyle;
	public GUIStyle facebookLabelStyle;
	public GUIStyle retryBtnStyle;
	public GUISkin verticalScroll;

	private ScreenScale screenScale;
	private FacebookHandler facebookHandler;
	private MyHighScores highScores;

	private List<FriendData> listaPontuacaoAmigos = new List<FriendData>();
	private Vector2 scrollPosition = Vector2.zero;
	private int alturaLinha = 84;

	private Rect fundoArea;
	private Rect okBtnArea;
	private Rect tituloArea;
	private Rect tituloHighscoresLblArea;
	private Rect pontuacaoScrollArea;
	private Rect textoCarregandoArea;
	private Rect textoErroLigacaoArea;
	private Rect retryBtnArea;
	private Rect facebookArea;
	private Rect facebookLabelArea;

	void Start() {
		screenScale = FindObjectOfType(typeof(ScreenScale)) as ScreenScale;
		facebookHandler = FindObjectOfType(typeof(FacebookHandler)) as FacebookHandler;
		highScores = FindObjectOfType(typeof(MyHighScores)) as MyHighScores;

		fundoArea = new Rect((screenScale.width - fundoPagina.width) / 2, (screenScale.height - fundoPagina.height) / 2, fundoPagina.width, fundoPagina.height);
		okBtnArea = new Rect(10, 10, 128, 128);
		tituloArea = new Rect((screenScale.width - 600) / 2, 10, 600, 70);

		// The scroll view is 40 wider than the 400-wide rows to leave room for the scrollbar;
		// five rows show at a time.
		tituloHighscoresLblArea = new Rect((screenScale.width - 440) / 2, 80, 400, alturaLinha);
		pontuacaoScrollArea = new Rect((screenScale.width - 440) / 2, tituloHighscoresLblArea.y + alturaLinha, 440, alturaLinha * 5);

		textoCarregandoArea = new Rect((screenScale.width - 300) / 2, (screenScale.height - 100) / 2, 300, 100);
		textoErroLigacaoArea = new Rect((screenScale.width - 300) / 2, (screenScale.height - 150) / 2, 300, 100);
		retryBtnArea = new Rect((screenScale.width - 400) / 2, screenScale.height / 2 + 120, 400, alturaLinha);
		facebookArea = new Rect((screenScale.width - 450) / 2, (screenScale.height - 100) / 2, 450, 100);
		facebookLabelArea = new Rect((screenScale.width - 450) / 2, (screenScale.height - 100) / 2 + 45, 450, 100);
	}

	IEnumerator ObterPontuacoes() {
		listaPontuacaoAmigosProcessando = true;
		listaPontuacaoAmigosPronta = false;
		HighScore melhor = highScores.highScores[nivelGlobal - 1];
		facebookHandler.httpHandler.scoreList = new List<FriendData>();
		yield return StartCoroutine(facebookHandler.httpHandler.SetAndGetScore(facebookHandler.userId, melhor.score, melhor.stars, nivelGlobal));
		listaPontuacaoAmigos = facebookHandler.httpHandler.scoreList;
		// An error comes back as one entry whose error field is filled.
		listaPontuacaoAmigosErro = listaPontuacaoAmigos.Count == 1 && listaPontuacaoAmigos[0].error != string.Empty;
		listaPontuacaoAmigosPronta = true;
		listaPontuacaoAmigosProcessando = false;
	}

	void OnGUI() {
		Matrix4x4 oldMat = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(screenScale.position, Quaternion.identity, screenScale.scaleVector);

		if(ecraMenu.selectedScreen == MenuScreen.PontuacaoOnline) {
			GUI.DrawTexture(fundoArea, fundoPagina);
			if(GUI.Button(okBtnArea, string.Empty, okBtnStyle)) {
				AudioHandler.instance.PlayMenuClick();
				CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.15f, () => { ecraMenu.SetScreen(MenuScreen.Pontuacao); FadeInAfter(); });
			}
			GUI.Label(tituloArea, LanguageHandler.Translate("pontuacao_online") + " " + nivelGlobal, tituloHighscoresLblStyle);

			if(listaPontuacaoAmigosProcessando) {
				GUI.Label(textoCarregandoArea, LanguageHandler.Translate("carregando_dados"), tituloHighscoresLblStyle);
			} else if(listaPontuacaoAmigosErro) {
				GUI.Label(textoErroLigacaoArea, LanguageHandler.Translate("erro_conexao"), tituloHighscoresLblStyle);
				if(GUI.Button(retryBtnArea, LanguageHandler.Translate("try_again"), retryBtnStyle)) {
					AudioHandler.instance.PlayMenuClick();
					// Clearing the flags starts the fetch again on the next frame.
					listaPontuacaoAmigosProcessando = false;
					listaPontuacaoAmigosPronta = false;
					listaPontuacaoAmigosErro = false;
				}
			} else if(facebookHandler.isLoggedIn() && listaPontuacaoAmigosPronta) {
				DesenharPontuacoes();
			} else if(!facebookHandler.isLoggedIn()) {
				listaPontuacaoAmigosPronta = false;
				listaPontuacaoAmigosProcessando = false;

				if(GUI.Button(facebookArea, LanguageHandler.Translate("iniciar_sessao"), facebookStyle)) {
					AudioHandler.instance.PlayMenuClick();
					facebookHandler.Login();
				}
				GUI.Label(facebookLabelArea, LanguageHandler.Translate("convida_amigos"), facebookLabelStyle);
			} else if(facebookHandler.loginCompleted) {
				listaPontuacaoAmigosProcessando = true;
				StartCoroutine(ObterPontuacoes());
			}
		}

		GUI.matrix = oldMat;
	}

	void DesenharPontuacoes() {
		HighScore melhor = highScores.highScores[nivelGlobal - 1];
		// Starts past any real row, so no row counts as after the player's until that is found.
		int contaJogador = 1000;

		GUI.Label(tituloHighscoresLblArea, LanguageHandler.Translate("top_pontuacao"), tituloHighscoresLblStyle);

		GUI.skin = verticalScroll;
		scrollPosition = GUI.BeginScrollView(pontuacaoScrollArea, scrollPosition, new Rect(0, 0, 400, alturaLinha * listaPontuacaoAmigos.Count));

		for(int linha = 0; linha < listaPontuacaoAmigos.Count; linha++) {
			FriendData amigo = listaPontuacaoAmigos[linha];
			Rect linhaArea = new Rect(0, linha * alturaLinha, 400, alturaLinha);
			string texto = amigo.name;
			if(amigo.is_player) {
				texto += "\n" + amigo.score;
			}
			if(amigo.fbid == facebookHandler.userId) {
				contaJogador = linha;
			}
			GUIStyle linhaStyle = amigo.fbid == facebookHandler.userId ? fundoLinhaPontuacaoJogadorStyle : fundoLinhaPontuacaoStyle;

			if(GUI.Button(linhaArea, texto, linhaStyle)) {
				AudioHandler.instance.PlayMenuClick();
				if(linha == contaJogador) {
					facebookHandler.Brag(melhor.score, nivelGlobal);
				} else if(linha > contaJogador) {
					if(amigo.is_player) {
						facebookHandler.BragToFriend(melhor.score, nivelGlobal, amigo.fbid);
					} else {
						facebookHandler.InviteFriend(amigo.fbid);
					}
				}
			}

			if(amigo.is_player) {
				GUI.DrawTexture(new Rect(linhaArea.x + 15, linhaArea.y + 10, 64, 64), medalhasImgs[linha < 3 ? linha : 3]);
				if(linha > 2) {
					GUI.Label(new Rect(linhaArea.x + 15, linhaArea.y + 14, 64, 64), "" + amigo.position, numeroLugarPontuacaoStyle);
				}
			}

			Rect botaoBragArea = new Rect(linhaArea.x + 318, linhaArea.y + 12, 64, 64);
			if(linha == contaJogador) {
				GUI.DrawTexture(botaoBragArea, botaoBragImg);
			} else if(linha > contaJogador) {
				GUI.DrawTexture(botaoBragArea, amigo.is_player ? botaoBragImg : botaoInviteImg);
			}
		}

		GUI.EndScrollView();
	}

	private void FadeInAfter() {
		CameraFade2.StartAlphaFade(Color.black, true, 0.25f);
	}
}
