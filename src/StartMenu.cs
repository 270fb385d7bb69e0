/*
 * Draws the pre-level screen while the game state is ReadyToPlay: backgrounds, the level number
 * image, the level's objectives, three power-up buttons and a start button. Start caches the
 * ScreenScale and PowerUpsManager found in the scene, precomputes rectangles in screenScale's
 * virtual coordinates and reads the objectives once. OnGUI then redraws every frame under a scale
 * matrix, sending power-up choices to CurrentGameData.UsePowerUp. The start button restores the
 * time scale, switches the state to Playing and launches the ball, after which this screen stops
 * drawing.
 */
using UnityEngine;
using System.Collections.Generic;

public class StartMenu : MonoBehaviour
{
    /// <summary>
    /// Indexed by level minus one, so the ten slots cover levels 1 to 10.
    /// </summary>
    public List<Texture> numeroNivelTexture = new List<Texture>(new Texture[10]);   
    public CurrentGameData currentGameData;
    private ScreenScale screenScale;
    private PowerUpsManager powerUpsManager;
    public LevelObjectives levelObjectives;

    
    public Texture fundoPagina;
    public Texture fundoBola;
    public Texture bolaTexture;
    public Texture fundoInstrucoes;

    public GUIStyle lblInstrucoesJogo;

    public GUIStyle lblPowerUpVidas;
    public GUIStyle lblPowerUpVelocidade;
    public GUIStyle lblPowerUpPontos;

    public Texture2D fundoPowerUpVidasDisponvel;
    public Texture2D fundoPowerUpVidasIndisponivel;
    public Texture2D fundoPowerUpVidasEmUso;

    public Texture2D fundoPowerUpVelocidadeDisponvel;
    public Texture2D fundoPowerUpVelocidadeIndisponivel;
    public Texture2D fundoPowerUpVelocidadeEmUso;

    public Texture2D fundoPowerUpPontosDisponvel;
    public Texture2D fundoPowerUpPontosIndisponivel;
    public Texture2D fundoPowerUpPontosEmUso;

    public GUIStyle btnStartStyle;
    
    private Rect fundoPaginaRect;
    private Rect fundoBolaRect;
    private Rect bolaTextureRect;
    private Rect numeroNivelRect;
    private Rect fundoInstrucoeslRect;
    private Rect btnPowerUpVidasRect;
    private Rect btnPowerUpVelocidadeRect;
    private Rect btnPowerUpPontosRect;
    private Rect btnStartRect;
    /// <summary>
    /// Read from levelObjectives once in Start, so later changes to the objectives are not shown.
    /// </summary>
    private List<string> objetivosNivel;
  
    // Use this for initialization
    void Start ()
    {
        // Both components must exist in the scene; every rectangle below is laid out in
        // screenScale's virtual width and height.
        screenScale = FindObjectOfType(typeof(ScreenScale)) as ScreenScale;
        powerUpsManager = FindObjectOfType(typeof(PowerUpsManager)) as PowerUpsManager;
		
		// Each texture is centred with (W - w)/2; a 600-wide texture on a 1280-wide virtual screen
		// starts at x = 340. The ball art is lifted 170 units above centre, and the level number a
		// further 40 up and 40 left.
		fundoPaginaRect = new Rect((screenScale.width-fundoPagina.width)/2, (screenScale.height-fundoPagina.height)/2, fundoPagina.width, fundoPagina.height);
		fundoBolaRect = new Rect((screenScale.width-fundoBola.width)/2, (screenScale.height-fundoBola.height)/2-170, fundoBola.width, fundoBola.height);
		bolaTextureRect = new Rect((screenScale.width-bolaTexture.width)/2, (screenScale.height-bolaTexture.height)/2-170, bolaTexture.width, bolaTexture.height);
		numeroNivelRect = new Rect((screenScale.width-bolaTexture.width)/2-40, (screenScale.height-bolaTexture.height)/2-210, bolaTexture.width, bolaTexture.height);
		// Positioned as if centred by the texture's own size, but always drawn at 1024 by 1024.
		fundoInstrucoeslRect = new Rect((screenScale.width-fundoInstrucoes.width)/2, (screenScale.height-fundoInstrucoes.height)/2, 1024, 1024);
		
		// Three 190-wide slots, the middle one centred and the others 250 units to each side.
		// OnGUI replaces these each frame with the same layout 10 units higher, so the drawn
		// buttons use the OnGUI values.
		btnPowerUpVidasRect = new Rect((screenScale.width-190)/2-250, screenScale.height/2+100, 190, 100);
		btnPowerUpVelocidadeRect = new Rect((screenScale.width-190)/2, screenScale.height/2+100, 190, 100);
		btnPowerUpPontosRect = new Rect((screenScale.width-190)/2+250, screenScale.height/2+100, 190, 100);
        btnStartRect = new Rect((screenScale.width-400)/2, screenScale.height/2+200, 400, 84);
        
        objetivosNivel = levelObjectives.GetObjectives();
        
    }
    
    void OnGUI ()
    {
        // Layout is in virtual coordinates, mapped to the real screen by translating to position
        // and scaling by scaleVector. The previous matrix is saved so it can be restored at the
        // end without affecting other GUI code.
        Matrix4x4 oldMatrix = GUI.matrix;
        GUI.matrix = Matrix4x4.TRS(screenScale.position, Quaternion.identity, screenScale.scaleVector);       
        
        if (currentGameData.gameState == GameState.ReadyToPlay)
        {
            GUI.DrawTexture(fundoPaginaRect, fundoPagina);
            GUI.DrawTexture(fundoBolaRect, fundoBola);
            GUI.DrawTexture(bolaTextureRect, bolaTexture);
            // Level numbers start at 1, so level 3 shows numeroNivelTexture[2].
            GUI.DrawTexture(numeroNivelRect, numeroNivelTexture[currentGameData.nivel-1]);
            GUI.DrawTexture(fundoInstrucoeslRect, fundoInstrucoes);
            
            // The objectives share a 150-unit band, each getting an integer slot of 150/n with its
            // 50-high label centred inside. For n = 2 the slot is 75 and the offset (75-50)/2 =
            // 12, giving rows at height/2 - 63 and height/2 + 12. An empty list skips the loop and
            // the division.
            for(int i =0, n = objetivosNivel.Count; i<n; i++)
            {
            	GUI.Label(new Rect((screenScale.width-846)/2,screenScale.height/2+10+(i * (150/n)) + ((150/n)-50)/2 -85, 846,50), objetivosNivel[i], lblInstrucoesJogo);
            }
            
            btnPowerUpVidasRect = new Rect((screenScale.width-190)/2-250, screenScale.height/2+90, 190, 100);
		    btnPowerUpVelocidadeRect = new Rect((screenScale.width-190)/2, screenScale.height/2+90, 190, 100);
		    btnPowerUpPontosRect = new Rect((screenScale.width-190)/2+250, screenScale.height/2+90, 190, 100);
            
            // Each power-up has three states: already chosen (label with in-use art), available
            // with a positive count (button whose hover shows the in-use art), or unavailable
            // (label with disabled art). The shared styles are changed in place before each draw,
            // so their background always matches the current state.
            if(currentGameData.usedPowerUps[PowerUp.Vida])
            {
                lblPowerUpVidas.normal.background = fundoPowerUpVidasEmUso;
                lblPowerUpVidas.hover.background = fundoPowerUpVidasEmUso;
                GUI.Label(btnPowerUpVidasRect, ""+powerUpsManager.GetAvailablePowerUps(PowerUp.Vida),lblPowerUpVidas);
            }
            else if(powerUpsManager.GetAvailablePowerUps(PowerUp.Vida) > 0 && currentGameData.gameEnd == GameEnd.Vidas)
            {
                lblPowerUpVidas.normal.background = fundoPowerUpVidasDisponvel;
                lblPowerUpVidas.hover.background = fundoPowerUpVidasEmUso;
                if(GUI.Button(btnPowerUpVidasRect, ""+powerUpsManager.GetAvailablePowerUps(PowerUp.Vida), lblPowerUpVidas))
                {
                    AudioHandler.instance.PlayMenuClick();
                    // From the next frame the used branch applies, and the button becomes a label.
                    currentGameData.UsePowerUp(PowerUp.Vida);
                }
            }
            else
            {
                lblPowerUpVidas.normal.background = fundoPowerUpVidasIndisponivel;
                lblPowerUpVidas.hover.background = fundoPowerUpVidasIndisponivel;
                GUI.Label(btnPowerUpVidasRect, ""+powerUpsManager.GetAvailablePowerUps(PowerUp.Vida),lblPowerUpVidas);
            }
            
            if(currentGameData.usedPowerUps[PowerUp.Velocidade])
            {
                lblPowerUpVelocidade.normal.background = fundoPowerUpVelocidadeEmUso;
                lblPowerUpVelocidade.hover.background = fundoPowerUpVelocidadeEmUso;
                GUI.Label(btnPowerUpVelocidadeRect, ""+powerUpsManager.GetAvailablePowerUps(PowerUp.Velocidade),lblPowerUpVelocidade);
            }
            else if(powerUpsManager.GetAvailablePowerUps(PowerUp.Velocidade) > 0)
            {
                lblPowerUpVelocidade.normal.background = fundoPowerUpVelocidadeDisponvel;
                lblPowerUpVelocidade.hover.background = fundoPowerUpVelocidadeEmUso;
                if(GUI.Button(btnPowerUpVelocidadeRect, ""+powerUpsManager.GetAvailablePowerUps(PowerUp.Velocidade), lblPowerUpVelocidade))
                {
                	AudioHandler.instance.PlayMenuClick();
                    currentGameData.UsePowerUp(PowerUp.Velocidade);
                }
            }
            else
            {
                lblPowerUpVelocidade.normal.background = fundoPowerUpVelocidadeIndisponivel;
                lblPowerUpVelocidade.hover.background = fundoPowerUpVelocidadeIndisponivel;
                GUI.Label(btnPowerUpVelocidadeRect, ""+powerUpsManager.GetAvailablePowerUps(PowerUp.Velocidade),lblPowerUpVelocidade);
            }
            
            if(currentGameData.usedPowerUps[PowerUp.Pontos])
            {
                lblPowerUpPontos.normal.background = fundoPowerUpPontosEmUso;
                lblPowerUpPontos.hover.background = fundoPowerUpPontosEmUso;
                GUI.Label(btnPowerUpPontosRect, ""+powerUpsManager.GetAvailablePowerUps(PowerUp.Pontos),lblPowerUpPontos);
            }
            else if(powerUpsManager.GetAvailablePowerUps(PowerUp.Pontos) > 0)
            {
                lblPowerUpPontos.normal.background = fundoPowerUpPontosDisponvel;
                lblPowerUpPontos.hover.background = fundoPowerUpPontosEmUso;
                if(GUI.Button(btnPowerUpPontosRect, ""+powerUpsManager.GetAvailablePowerUps(PowerUp.Pontos), lblPowerUpPontos))
                {
                	AudioHandler.instance.PlayMenuClick();
                    currentGameData.UsePowerUp(PowerUp.Pontos);
                }
            }
            else
            {
                lblPowerUpPontos.normal.background = fundoPowerUpPontosIndisponivel;
                lblPowerUpPontos.hover.background = fundoPowerUpPontosIndisponivel;
                GUI.Label(btnPowerUpPontosRect, ""+powerUpsManager.GetAvailablePowerUps(PowerUp.Pontos),lblPowerUpPontos);
            }
            
            // The only way out of this screen: once the state becomes Playing, this block stops
            // drawing on the next frame.
            if(GUI.Button(btnStartRect, LanguageHandler.Translate("comecar_jogar"), btnStartStyle))
            {
            	AudioHandler.instance.PlayMenuClick();
            	AudioHandler.instance.StartCrowd();
                Time.timeScale = currentGameData.timeScale;
                currentGameData.SetGameState(GameState.Playing);
                // Play time counts from here, not from the level's load.
                currentGameData.tempoEmPausa = Time.realtimeSinceStartup;
                // Needs a scene object named classic_ball1 with a BallShootOut component.
                GameObject ball = GameObject.Find("classic_ball1");
                BallShootOut ballShootOut = ball.GetComponent<BallShootOut>();
                ballShootOut.StartMovingBall();
            }
        }
        
        GUI.matrix = oldMatrix;
    }
    
    private void FadeInAfter()
    {
    	CameraFade2.StartAlphaFade( Color.black, true, 0.25f );
    }
}
