/*
 * Shows the end-of-level screen. After FinishGame runs, it knows whether the level was completed
 * and how many stars were earned. For a completed level it also stores the high score, unlocks the
 * next level and may award a power-up. OnGUI draws everything only while the game state is
 * Finished, under a ScreenScale matrix, with level details on the left half and Facebook friend
 * scores on the right. The friend panel is driven by three flags (processing, ready, error), which
 * ObterPontuacoes and OnGUI set in turn. The buttons save persistent data, then load either the
 * game scene or the main menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameFinishedMenu : MonoBehaviour
{
	
	/// <summary>
	/// Four medal textures: rows 0 to 2 of the friend list use entries 0 to 2, and every later row
	/// uses entry 3 with its position number drawn on top.
	/// </summary>
	public List<Texture> medalhasImgs = new List<Texture>(new Texture[4]);
	public LevelChecker levelChecker;
	public CurrentGameData currentGameData;
	private PersistantGameData persistantGameData;
	private MyHighScores highScores;
	private ScreenScale screenScale;
	private Achievements achievements;
	private PowerUpsManager powerUpsManager;
	/// <summary>
	/// One-shot flag, so achievements are checked on the first Finished frame only, not on every
	/// OnGUI call.
	/// </summary>
	private bool checkNewAchievements = true;
	private GooglePlayGames googlePlayGames;
	
	// Background images
	public Texture fundoPagina;
	public Texture pontosFundoImg;
	public Texture fundoCirculoTopo;
	
	// Stat-lines		
	public GUIStyle pontuacaoLblStyle;
	public GUIStyle informacaoNivel;
	public Texture2D faixaNovoHighScore;
	/// <summary>
	/// Indexed by level minus one, so levels 1 to 10 map to entries 0 to 9.
	/// </summary>
	public List<Texture> numeroNivelTexture = new List<Texture>(new Texture[10]);
	/// <summary>
	/// Indexed by the star count, 0 to 3.
	/// </summary>
	public List<Texture> numeroEstrelasTexture = new List<Texture>(new Texture[4]);
	
	// Buttons
	public GUIStyle continueButtonStyle;
	public GUIStyle restartButtonStyle;
	public GUIStyle exitButtonStyle;
	public GUIStyle gameCenterButtonStyle;
	public GUIStyle facebookStyle;
	public GUIStyle facebookLabelStyle;
	public GUIStyle retryBtnStyle;
	
	// Botões areas
	private Rect facebookArea;
	private Rect facebookLabelArea;
	
	// Backgroud areas
	private Rect fundoPaginaRect;
	private Rect fundoCirculoTopoArea;
	private Rect pontuacaoArea;
	
	// Level Globe
	private Rect bolaNivelArea;
	private Rect numeroNivelArea;
	private Rect estrelasArea;
	
	// Retomar jogo?
	private Rect informacaoNivelArea;
	
	// Botões areas
	private Rect continueButtonArea;
	private Rect restartButtonArea;
	private Rect exitButtonArea;
	private Rect botaoInviteAllArea;
	private Rect botaoGameCenterArea;
	
	// Amigos Areas
	private Rect pontuacaoScrollArea;
	/// <summary>
	/// A quarter of the scaled width. Left-half items subtract it and right-half items add it.
	/// </summary>
	private float desvioBotoes;
	private Rect retryBtnArea;
	private Rect textoCarregandoArea;
	private Rect textoErroLigacaoArea;
	
	// Amigos labels - 
	public GUIStyle tituloHighscoresLblStyle;
	public Rect tituloHighscoresLblArea;
	public GUIStyle fundoLinhaPontuacaoStyle;
	public GUIStyle fundoLinhaPontuacaoJogadorStyle;
	public GUIStyle numeroLugarPontuacaoStyle;
	public Texture botaoBragImg;
	public Texture botaoInviteImg;
	
	public GUIStyle botaoInviteAllStyle;
	public GUIStyle noBtnStyle;
	
	// verticalScrollbar
	public GUISkin verticalScroll;
	
	// Logica
	private int numeroEstrelasObtidas = 0;
	private bool nivelCompletado = false;
	/// <summary>
	/// This level's stored best, read in Start. OnGUI compares it with the current score to choose
	/// the new-high-score banner.
	/// </summary>
	private int pontuacaoAnterior;
	private int alturaLinha;
	
	/// <summary>
	/// While true, the popup is drawn and the bottom buttons and friend panel are hidden; only the
	/// loading label can still show.
	/// </summary>
	private bool mostrarEcraGanhouPowerUp = false;
	
	// Facebook
	private List<FriendData> listaPontuacaoAmigos;
	private FacebookHandler facebookHandler;
	/// <summary>
	/// A set error shows the retry button first; ready with no error shows the list.
	/// </summary>
	private bool listaPontuacaoAmigosPronta;
	private bool listaPontuacaoAmigosProcessando;
	private bool listaPontuacaoAmigosErro;
	private Vector2 scrollPosition = Vector2.zero;
	
	// Power Up Won
	public List<Texture2D> logoPowerUp = new List<Texture2D>(new Texture2D[3]);
	public Texture fundoPopupPowerUp;
	public GUIStyle botaoFecharPopupPowerUp;
	public GUIStyle lblTituloGrandePowerUp;
	public GUIStyle lblDescricaoPowerUp;
	public GUIStyle lblPowerUp;
	
	private Rect fundoPopupPowerUpRect;
	private Rect btnFecharPopupPowerUpRect;
	private Rect lblTituloGrandePowerUpRect;
	private Rect lblDescricaoPowerUpRect;
	private Rect lblPowerUpRect;
	
	// Use this for initialization
	void Start ()
	{
		listaPontuacaoAmigosProcessando = false;
		listaPontuacaoAmigosErro = false;
		numeroEstrelasObtidas = 0;
		nivelCompletado = false;
		mostrarEcraGanhouPowerUp = false;
	
		listaPontuacaoAmigos = new List<FriendData>();
		
		// Scale
		screenScale = FindObjectOfType(typeof(ScreenScale)) as ScreenScale;
		
		// Persistant game data
		persistantGameData = FindObjectOfType(typeof(PersistantGameData)) as PersistantGameData;
			
		// Facebook
		facebookHandler = FindObjectOfType(typeof(FacebookHandler)) as FacebookHandler;
		
		achievements = FindObjectOfType(typeof(Achievements)) as Achievements;
		highScores = FindObjectOfType(typeof(MyHighScores)) as MyHighScores;
		powerUpsManager = FindObjectOfType(typeof(PowerUpsManager)) as PowerUpsManager;
		googlePlayGames = FindObjectOfType(typeof(GooglePlayGames)) as GooglePlayGames;
		
		// Botões area
		desvioBotoes = screenScale.width / 4;
		
		// Fundo area
		fundoPaginaRect = new Rect( (screenScale.width - fundoPagina.width) / 2, (screenScale.height - fundoPagina.height) / 2, fundoPagina.width, fundoPagina.height);
		// Starts 180 units above the top edge, so only its lower 332 units can show.
		fundoCirculoTopoArea = new Rect((screenScale.width - 512) / 2 - desvioBotoes, -180, 512, 512);
		bolaNivelArea = new Rect((screenScale.width - 128) / 2 - desvioBotoes, 50, 128, 128);
		// The number, stars, score and info line are placed relative to the globe, so moving the
		// globe moves them all.
		numeroNivelArea = new Rect(bolaNivelArea.x - 55, bolaNivelArea.y - 35, 128, 128);
		estrelasArea = new Rect(bolaNivelArea.x, bolaNivelArea.y + 80, 128, 128);
		
		pontuacaoArea = new Rect((screenScale.width - 180) / 2 - desvioBotoes, bolaNivelArea.y + 220, 180, 64);
		informacaoNivelArea = new Rect((screenScale.width - 372) / 2 - desvioBotoes, bolaNivelArea.y + 340, 372, 60);
		
		// Amigos Area
		alturaLinha = 84;
		int pontuacaoScrollAreaWidth = 400;
		float nrStringsVisivel = 5f;
		// The title sits 3.8 rows above the vertical centre (about 319 units with 84-unit rows).
		// The scroll view starts right under it, five rows (420 units) tall and 40 wider than its
		// 400-unit content.
		tituloHighscoresLblArea = new Rect((screenScale.width - pontuacaoScrollAreaWidth - 40) / 2 + desvioBotoes, screenScale.height / 2 - 3.8f * alturaLinha, pontuacaoScrollAreaWidth, alturaLinha);
		pontuacaoScrollArea = new Rect((screenScale.width - pontuacaoScrollAreaWidth - 40) / 2 + desvioBotoes, tituloHighscoresLblArea.y + tituloHighscoresLblArea.height, pontuacaoScrollAreaWidth + 40, alturaLinha * nrStringsVisivel); // ~ 5 linhas visiveis
		
		// Botões
		continueButtonArea = new Rect((screenScale.width - 128) / 2 - desvioBotoes + 150, screenScale.height - 130, 128, 128);
		restartButtonArea = new Rect((screenScale.width - 128) / 2 - desvioBotoes, screenScale.height - 130, 128, 128);
		exitButtonArea = new Rect((screenScale.width - 128) / 2 - desvioBotoes - 150, screenScale.height - 130, 128, 128);
		
		// Invite-all and leaderboard sit 75 either side of the right-half centre.
		botaoInviteAllArea = new Rect((screenScale.width - 128) / 2 + desvioBotoes + 75, screenScale.height - 130, 128, 128);
		
		botaoGameCenterArea = new Rect((screenScale.width - 128) / 2 + desvioBotoes - 75, screenScale.height - 130, 128, 128);
		
		facebookArea = new Rect((screenScale.width - 450) / 2 + desvioBotoes, (screenScale.height - 100) / 2, 450, 100);
		facebookLabelArea = new Rect((screenScale.width - 450) / 2 + desvioBotoes, (screenScale.height - 100) / 2 + 45, 450, 100);
		
		textoCarregandoArea = new Rect((screenScale.width - 300) / 2 + desvioBotoes, (screenScale.height - 100) / 2, 300, 100);
		textoErroLigacaoArea = new Rect((screenScale.width - 300) / 2 + desvioBotoes, (screenScale.height - 150) / 2, 300, 100);
		
		retryBtnArea = new Rect((screenScale.width - 400) / 2 + desvioBotoes, screenScale.height / 2 + 120, 400, alturaLinha);
		
		// popup power Up area
		int pupWinOffset = 0;
		// Uses the real screen aspect, not ScreenScale. Wider than 1.35 (16:9 is about 1.78) moves
		// the whole popup 55 units down; 4:3 (about 1.33) keeps offset 0.
		if((float)Screen.width / Screen.height > 1.35f) {
			pupWinOffset = 55;
		}
		
		fundoPopupPowerUpRect = new Rect((screenScale.width - fundoPopupPowerUp.width) / 2,
			(screenScale.height - fundoPopupPowerUp.height) / 2 + pupWinOffset,
			fundoPopupPowerUp.width,
			fundoPopupPowerUp.height
		);
		
		// The popup labels and close button are placed from the screen centre plus the same
		// offset, so they stay aligned with the popup background.
		lblPowerUpRect = new Rect(screenScale.width / 2 - 450,
			screenScale.height / 2 + pupWinOffset - 80,
			200,
			260
		);
		
		lblTituloGrandePowerUpRect = new Rect(screenScale.width / 2 - 200,
			screenScale.height / 2 + pupWinOffset - 90,
			640,
			50
		);
		
		lblDescricaoPowerUpRect = new Rect(screenScale.width / 2 - 200,
			screenScale.height / 2 + pupWinOffset - 30,
			640,
			50
		);
		
		btnFecharPopupPowerUpRect = new Rect(screenScale.width / 2 + 60,
			screenScale.height / 2 + pupWinOffset + 10,
			128,
			128
		);
		
		// The level is 1-based and the list 0-based, so level 3 reads entry 2.
		pontuacaoAnterior = highScores.highScores[currentGameData.nivel - 1].score;
		
		// botão Game Center/Google Play Play
		gameCenterButtonStyle.normal.background = Resources.Load("Images/btn_androidgame@2x") as Texture2D;
		gameCenterButtonStyle.hover.background = Resources.Load("Images/btn_androidgame_over@2x") as Texture2D;
	}
	
	/// <summary>
	/// Completion and stars come from LevelChecker after CurrentGameData finishes the game. Only a
	/// completed level stores its score and unlocks the next one.
	/// </summary>
	public IEnumerator FinishGame() {
		currentGameData.FinishGame();
		nivelCompletado = levelChecker.isLevelCompleted();
		numeroEstrelasObtidas = levelChecker.NumberOfStars();
		if(nivelCompletado) {
			StoreHighScore();
			highScores.UnlockLevel(currentGameData.nivel + 1);
		}
		
		// Index nivel is the next level in the 0-based list; level 10 skips that lookup because
		// the first test is true. With no playable next level there is no continue button, so
		// restart and exit close the gap.
		if((currentGameData.nivel == 10) || highScores.highScores[currentGameData.nivel].locked) {
			restartButtonArea = new Rect((screenScale.width - 128) / 2 - desvioBotoes + 75, screenScale.height - 130, 128, 128);
			exitButtonArea = new Rect((screenScale.width - 128) / 2 - desvioBotoes - 75, screenScale.height - 130, 128, 128);
		}
		
		if(facebookHandler.isLoggedIn() &&
			facebookHandler.getAccessToken() != string.Empty &&
			nivelCompletado)
		{
			ObterPontuacoes();
		}
		yield break;
	}
	
	/// <summary>
	/// Clears the handler's list first so an old result is not read. It then sends this game's
	/// score, stars and level and waits for the friend list. An error arrives as a single entry
	/// with non-empty error text. Either way ready ends true and processing false, which lets OnGUI
	/// pick the error branch or the list branch.
	/// </summary>
	IEnumerator ObterPontuacoes ()
	{
		listaPontuacaoAmigosProcessando = true;
		listaPontuacaoAmigosPronta = false;
		listaPontuacaoAmigos = new List<FriendData>();
		facebookHandler.httpHandler.scoreList = new List<FriendData>();
		yield return StartCoroutine(facebookHandler.httpHandler.SetAndGetScore(facebookHandler.userId, currentGameData.pontuacao, numeroEstrelasObtidas, currentGameData.nivel));
		listaPontuacaoAmigos = facebookHandler.httpHandler.scoreList;
		listaPontuacaoAmigosErro = false;
		if(listaPontuacaoAmigos.Count == 1 && listaPontuacaoAmigos[0].error != string.Empty) {
			Debug.Log("Erro amigos facebook: " + listaPontuacaoAmigos[0].error);
			listaPontuacaoAmigosErro = true;
		}
		listaPontuacaoAmigosPronta = true;
		listaPontuacaoAmigosProcessando = false;
	}
	
	/// <summary>
	/// Draws under a matrix that moves and scales ScreenScale's virtual coordinates onto the
	/// screen, and puts the previous matrix back at the end.
	/// </summary>
	void OnGUI ()
	{	
		// Aplicar a transformação da escala
		Matrix4x4 defaultMatrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(screenScale.position, Quaternion.identity, screenScale.scaleVector);
		
		// Se estivermos no menu de fim de jogo, restart e exit são realmente necessarios
		if(currentGameData.gameState == GameState.Finished) {
			if(checkNewAchievements) {
				checkNewAchievements = false;
				achievements.CheckNewAchievements();
			}
			
			// Fundo
			GUI.DrawTexture(fundoPaginaRect, fundoPagina);
			
			// Pontuacao e nivel
			GUI.DrawTexture(fundoCirculoTopoArea, fundoCirculoTopo);
			GUI.DrawTexture(bolaNivelArea, pontosFundoImg);
			// Example: level 3 with three stars draws level texture 2 and star texture 3.
			GUI.DrawTexture(numeroNivelArea, numeroNivelTexture[currentGameData.nivel-1]);
			GUI.DrawTexture(estrelasArea, numeroEstrelasTexture[numeroEstrelasObtidas]);
			GUI.Label(pontuacaoArea, currentGameData.pontuacao + " " +  LanguageHandler.Translate("pontos_small"), pontuacaoLblStyle);
			
			// Informaçao nivel
			if(nivelCompletado) {
				
				// Recordar pontuacao passada (ver se e um novo highscore)
				if(currentGameData.pontuacao > pontuacaoAnterior) {
					
					// These changes stay on the shared style, so later frames keep the banner
					// look.
					informacaoNivel.normal.background = faixaNovoHighScore;
					informacaoNivel.normal.textColor = Color.black;
					informacaoNivel.fontSize = 20;
					
					GUI.Label(informacaoNivelArea, LanguageHandler.Translate("novo_highscore"), informacaoNivel);
					
				} else {
					GUI.Label(informacaoNivelArea, LanguageHandler.Translate("nivel_concluido"), informacaoNivel);
				}
			} else {
				GUI.Label(informacaoNivelArea, LanguageHandler.Translate("tente_de_novo"), informacaoNivel);
			}
			
			// Botões
			if(!mostrarEcraGanhouPowerUp) {
				if (GUI.Button(exitButtonArea, "", exitButtonStyle)) {
					AudioHandler.instance.PlayMenuClick();
					
					// Fica a true quando regressamos ao jogo enquanto estavamos a ver um anuncio no menu de pausa,
					// Neste caso o jogo nao estará em time scale 0 e temos que mudar o time scale para 0
					// para sair do jogo
					Time.timeScale = 0;
					
					// Guardar a info do jogo
					persistantGameData.SaveData();
					StartCoroutine(LoadMainMenu());
				}
				
				if (GUI.Button(restartButtonArea, "", restartButtonStyle)) {
					AudioHandler.instance.PlayMenuClick();
					
					// Guardar a info do jogo
					persistantGameData.SaveData();
					StartCoroutine(LoadLevel());
				}
				
				// Continue shows only below level 10 when the next level is unlocked. Raising
				// nivelJogo before saving and reloading matters, because GamePlay.Start reads it
				// as the level to play.
				if(currentGameData.nivel < 10 && !highScores.highScores[currentGameData.nivel].locked) {
					if (GUI.Button(continueButtonArea, "", continueButtonStyle)) {
						AudioHandler.instance.PlayMenuClick();
						
						persistantGameData.nivelJogo ++;
						
						// Guardar a info do jogo
						persistantGameData.SaveData();
						StartCoroutine(LoadLevel());
					}
				}
			}
			
			// Pontuações dos amigos do jogar
			if(listaPontuacaoAmigosProcessando) {
				GUI.Label(textoCarregandoArea, LanguageHandler.Translate("carregando_dados"), tituloHighscoresLblStyle);
			} else if(listaPontuacaoAmigosErro && !mostrarEcraGanhouPowerUp) {
					GUI.Label(textoErroLigacaoArea, LanguageHandler.Translate("erro_conexao"), tituloHighscoresLblStyle);
					// Clearing all three flags lets the last branch below start ObterPontuacoes on
					// a later frame, once the login is complete.
					if (GUI.Button(retryBtnArea, LanguageHandler.Translate("try_again"), retryBtnStyle)) {
						AudioHandler.instance.PlayMenuClick();
						
						listaPontuacaoAmigosProcessando = false;
						listaPontuacaoAmigosPronta = false;
						listaPontuacaoAmigosErro = false;
					}
			} else if(facebookHandler.isLoggedIn() && listaPontuacaoAmigosPronta && !mostrarEcraGanhouPowerUp) {
				Rect pontuacaoArea, iconeMedalhaRect, numeroLugarRect, botaoBragArea;
				string listStrAux = string.Empty;
				// 1000 is above any row index until the player's row is found. Rows listed before
				// the player therefore get no button image and no click action.
				int contaJogador = 1000;
				
				// titulo
				GUI.Label(tituloHighscoresLblArea, LanguageHandler.Translate("top_pontuacao"), tituloHighscoresLblStyle);
				
				// Scrollbar 
				GUI.skin = verticalScroll;	
											
				// Scroll a ver as pontuações
				scrollPosition = GUI.BeginScrollView(
					pontuacaoScrollArea,
					scrollPosition,
					new Rect(0, 0, 400, alturaLinha * (listaPontuacaoAmigos.Count))
				);
				
					GUIStyle linhaPontuacaoStyle;
					for (int linhaScroll = 0; linhaScroll < listaPontuacaoAmigos.Count; linhaScroll++)
					{
						// Each row is 84 units tall and the content height is Count × 84. With 8
						// friends that is 672 units inside a 420-unit view, so it scrolls.
						pontuacaoArea = new Rect(0, linhaScroll * alturaLinha, 400, alturaLinha);
						listStrAux = listaPontuacaoAmigos[linhaScroll].name;
						
						// Se for jogador no nivel, acrescentar score à string
						if(listaPontuacaoAmigos[linhaScroll].is_player) {
							// Only entries flagged is_player get a second line with their score.
							listStrAux += "\n" + listaPontuacaoAmigos[linhaScroll].score;
						}
						
						// se este jogador for o jogador actual
						if(listaPontuacaoAmigos[linhaScroll].fbid == facebookHandler.userId) {
							contaJogador = linhaScroll;
						}
						
						// The highlight needs both the player's id and a score equal to this
						// game's, so it marks the row showing the result just played.
						if(listaPontuacaoAmigos[linhaScroll].fbid == facebookHandler.userId && listaPontuacaoAmigos[linhaScroll].score == currentGameData.pontuacao) {
							linhaPontuacaoStyle = fundoLinhaPontuacaoJogadorStyle;
						} else {
							linhaPontuacaoStyle = fundoLinhaPontuacaoStyle;
						}
						
						// Mostrar a string com o nome e score do amigo e caso ele ser o utilizador, identificar
						if (GUI.Button(pontuacaoArea, listStrAux, linhaPontuacaoStyle)) {
							AudioHandler.instance.PlayMenuClick();
							// The player's own row brags. Later rows brag to players or invite
							// non-players. Earlier rows do nothing.
							if(linhaScroll == contaJogador) {
								facebookHandler.Brag(currentGameData.pontuacao, currentGameData.nivel);
							} else if(linhaScroll > contaJogador) {
								if(listaPontuacaoAmigos[linhaScroll].is_player) {
									facebookHandler.BragToFriend(currentGameData.pontuacao, currentGameData.nivel, listaPontuacaoAmigos[linhaScroll].fbid);
								} else {
									facebookHandler.InviteFriend(listaPontuacaoAmigos[linhaScroll].fbid);
								}
							}
						}
						
						// Medalha, caso o numero de pontuação lhe corresponder
						if(listaPontuacaoAmigos[linhaScroll].is_player) {
							iconeMedalhaRect = new Rect(pontuacaoArea.x + 15, pontuacaoArea.y + 10, 64, 64);
							numeroLugarRect = new Rect(pontuacaoArea.x + 15, pontuacaoArea.y + 14, 64, 64);
							
							// Example: row 1 draws medal 1; row 5 draws medal 3 plus its position
							// label.
							GUI.DrawTexture(iconeMedalhaRect, medalhasImgs[linhaScroll < 3 ? linhaScroll : 3]);
							
							if(linhaScroll > 2) {
								GUI.Label(numeroLugarRect, "" + listaPontuacaoAmigos[linhaScroll].position, numeroLugarPontuacaoStyle);
							}
						}
						
						// Botao Brag or invitar amigo
						botaoBragArea = new Rect(pontuacaoArea.x+318, pontuacaoArea.y+12, 64, 64);
						// Button images follow the same rules as the click actions above.
						if(linhaScroll == contaJogador) {
							GUI.DrawTexture(botaoBragArea, botaoBragImg);
						} else if(linhaScroll > contaJogador) {
							if(listaPontuacaoAmigos[linhaScroll].is_player) {
								GUI.DrawTexture(botaoBragArea, botaoBragImg);
							} else {
								GUI.DrawTexture(botaoBragArea, botaoInviteImg);
							}
						}
					}
				
				GUI.EndScrollView();
				
				// Invitar amigos
				if (GUI.Button(botaoInviteAllArea, "", botaoInviteAllStyle)) {
					AudioHandler.instance.PlayMenuClick();
						
					facebookHandler.InviteFriends();
				}
				
				// GamePlay/GooglePlayServices
				if (GUI.Button(botaoGameCenterArea, "", gameCenterButtonStyle)) {
					AudioHandler.instance.PlayMenuClick();
					ShowSocialLeaderBoard();
				}
				
			} else if(!facebookHandler.isLoggedIn() && !mostrarEcraGanhouPowerUp){
				// Clearing these while logged out means a later login reaches the branch that
				// starts the download.
				listaPontuacaoAmigosPronta = false;
				listaPontuacaoAmigosProcessando = false;
				
				if (GUI.Button(facebookArea, LanguageHandler.Translate("iniciar_sessao"), facebookStyle)) {
					AudioHandler.instance.PlayMenuClick();
					facebookHandler.Login();
				}
				GUI.Label(facebookLabelArea, LanguageHandler.Translate("convida_amigos"), facebookLabelStyle);
				
				// GamePlay/GooglePlayServices
				if (GUI.Button(botaoGameCenterArea, "", gameCenterButtonStyle)) {
					AudioHandler.instance.PlayMenuClick();
					ShowSocialLeaderBoard();
				}
			} else if(facebookHandler.isLoggedIn() && !listaPontuacaoAmigosPronta && !listaPontuacaoAmigosProcessando && facebookHandler.loginCompleted) {
				// Se acabou de fazer login, fazer download de lista de amigos e mostrar.
				listaPontuacaoAmigosProcessando = true;
				// Processing is set before the coroutine starts, so frames drawn while it waits do
				// not start it again.
				StartCoroutine(ObterPontuacoes());
			}
		
			// PowerUp
			if(mostrarEcraGanhouPowerUp) {
				string tituloPequenoPowerUpStr = string.Empty;
				string tituloGrandePowerUpStr = string.Empty;
				string descricaoPowerUpStr = string.Empty;
				// Any other value leaves the three strings empty and the logo background as it
				// was.
				switch(currentGameData.powerUpWon) {
					case PowerUp.Vida:
						lblPowerUp.normal.background = logoPowerUp[0];
						tituloPequenoPowerUpStr = LanguageHandler.Translate("PowerUpVida");
						tituloGrandePowerUpStr = LanguageHandler.Translate("PowerUpVidaNovoTitulo");
						descricaoPowerUpStr = LanguageHandler.Translate("PowerUpVidaNovoDescricao");
						break;
					case PowerUp.Velocidade:
						lblPowerUp.normal.background = logoPowerUp[1];
						tituloPequenoPowerUpStr = LanguageHandler.Translate("PowerUpVelocidade");
						tituloGrandePowerUpStr = LanguageHandler.Translate("PowerUpVelocidadeNovoTitulo");
						descricaoPowerUpStr = LanguageHandler.Translate("PowerUpVelocidadeNovoDescricao");
						break;
					case PowerUp.Pontos:
						lblPowerUp.normal.background = logoPowerUp[2];
						tituloPequenoPowerUpStr = LanguageHandler.Translate("PowerUpPontos");
						tituloGrandePowerUpStr = LanguageHandler.Translate("PowerUpPontosNovoTitulo");
						descricaoPowerUpStr = LanguageHandler.Translate("PowerUpPontosNovoDescricao");
						break;
				}
				GUI.DrawTexture(fundoPopupPowerUpRect, fundoPopupPowerUp);
				
				GUI.Label(lblPowerUpRect, tituloPequenoPowerUpStr, lblPowerUp);
				GUI.Label(lblTituloGrandePowerUpRect, tituloGrandePowerUpStr, lblTituloGrandePowerUp);
				GUI.Label(lblDescricaoPowerUpRect, descricaoPowerUpStr, lblDescricaoPowerUp);
				
				if (GUI.Button(btnFecharPopupPowerUpRect, "", botaoFecharPopupPowerUp)) {
					AudioHandler.instance.PlayMenuClick();
					// Closing the popup brings back the buttons and friend panel on the next
					// frame.
					mostrarEcraGanhouPowerUp = false;
				}
			}
		}
		
		GUI.matrix = defaultMatrix;
	}

	/// <summary>
	/// Opens the Google Play leaderboard for the current level.
	/// </summary>
	private void ShowSocialLeaderBoard() {
		googlePlayGames.ShowLeaderboardUI(currentGameData.nivel);
	}

	/// <summary>
	/// A power-up is awarded only the first time a level reaches three stars. The stored stars are
	/// read before AddHighScore records the new result, so the order matters. Example: stored 2,
	/// now 3 gives a power-up; stored 3, now 3 gives none.
	/// </summary>
	private void StoreHighScore() {
		if(highScores.highScores[currentGameData.nivel - 1].stars < 3 && numeroEstrelasObtidas == 3) {
			currentGameData.powerUpWon = powerUpsManager.PlayerWonPowerUp();
			mostrarEcraGanhouPowerUp = true;
		}
		highScores.AddHighScore(currentGameData.nivel, currentGameData.pontuacao, numeroEstrelasObtidas);
	}
	
	/// <summary>
	/// Sets the loading state first, which stops OnGUI from drawing this menu since it draws only
	/// in Finished.
	/// </summary>
	IEnumerator LoadLevel()
	{
		currentGameData.SetGameState(GameState.LoadingLevel);
		// Start loading the scene
		AsyncOperation asyncLevelLoader = Application.LoadLevelAsync("Jogo");
	
		// Wait until the level is finished loading
		yield return asyncLevelLoader;
	}
	
	// Load Main Menu
	IEnumerator LoadMainMenu()
	{
		// Estamos a carregar, ficar no LoadingScreen até rebentar
		currentGameData.SetGameState(GameState.LoadingMenu);
		
		// Start loading the scene
		AsyncOperation asyncLevelLoader = Application.LoadLevelAsync("MainMenu");
	
		// Wait until the level is finished loading
		yield return asyncLevelLoader;
	}
}
