/*
 * Draws a three-page help screen with Unity's immediate-mode GUI whenever the MenuScreens instance
 * reports the Ajuda screen. Start computes fixed rectangles once from the ScreenScale virtual
 * size. OnGUI then draws the page chosen by currentScreen, with forward and back arrow buttons.
 * Every page change is put in a callback given to CameraFade.StartAlphaFade; the callback edits
 * currentScreen and then calls FadeInAfter, and the last page's OK button also resets the page to
 * 0 and returns the menu to Entrada.
 */
using UnityEngine;

public class ShowHelp : MonoBehaviour
{
    public MenuScreens ecraMenu;

    //Images
    public Texture fundoPagina;
    public Texture imgJogar;
    public Texture ajudaBack;
    public Texture imgLuvas;
    public Texture imgBaliza;
    public Texture imgLixo;

    //Styles
    public GUIStyle TituloStyle;
    public GUIStyle ElementosStyle;
    public GUIStyle ajudaAvancarStyle;
    public GUIStyle ajudaRecuarStyle;
    public GUIStyle ajudaOKStyle;

    private ScreenScale screenScale;

    private Rect fundoCirculoTopoArea;
    private Rect fundoArea;
    private Rect ajudaAvancarArea;
    private Rect ajudaRecuarArea;
    private Rect imgJogarArea;
    private Rect ajudaBackArea;
    private Rect imgLuvasArea;
    private Rect imgBalizaArea;
    private Rect imgLixoArea;

    /// <summary>
    /// Index of the help page being shown, 0, 1 or 2; any other value is reset to 0 on the next
    /// OnGUI call while the help screen is selected.
    /// </summary>
    private int currentScreen = 0;

    // Use this for initialization
    void Start()
    {
        // Needs a ScreenScale in the scene when Start runs; every rectangle below is built from
        // its width and height once, so these fields do not follow later changes to those values.
        screenScale = FindObjectOfType(typeof(ScreenScale)) as ScreenScale;

        // Centres the background at its native texture size; for example, a 1024-wide texture on a
        // 1024-wide virtual screen gets x = 0.
        fundoArea = new Rect((screenScale.width - fundoPagina.width) / 2, (screenScale.height - fundoPagina.height) / 2, fundoPagina.width, fundoPagina.height); // Fundo
        ajudaBackArea = new Rect((screenScale.width - 1024) / 2, (screenScale.height - 1024) / 2, 1024, 1024); // Fundo
        imgJogarArea = new Rect((screenScale.width - 1024) / 2 + 41, (screenScale.height - 1024) / 2 + 31, 1024, 1024);
        // Forward and back arrows mirror each other about the centre: forward spans width/2 + 320
        // to width/2 + 448, and back starts at width/2 - 448. With width 1024 and height 768 they
        // sit at x 832 and 64, both at y 77.
        ajudaAvancarArea = new Rect((screenScale.width + 640) / 2, (screenScale.height - 614) / 2, 128, 128);
        ajudaRecuarArea = new Rect((screenScale.width - 896) / 2, (screenScale.height - 614) / 2, 128, 128);
        imgLuvasArea = new Rect((screenScale.width - 256) / 2, (screenScale.height - 300) / 2, 256, 256);
        imgBalizaArea = new Rect((screenScale.width - 256) / 2, (screenScale.height + 150) / 2, 256, 256);
        imgLixoArea = new Rect((screenScale.width - 1024) / 2, (screenScale.height - 824) / 2, 1024, 1024);
    }

    void OnGUI()
    {

        // Positions below are in virtual-screen units that the TRS matrix maps to the real screen;
        // restoring oldMat at the end keeps the global GUI.matrix from carrying into other GUI
        // code.
        Matrix4x4 oldMat = GUI.matrix;
        GUI.matrix = Matrix4x4.TRS(screenScale.position, Quaternion.identity, screenScale.scaleVector);

        if (ecraMenu.selectedScreen == MenuScreen.Ajuda)
        {
            GUI.DrawTexture(fundoArea, fundoPagina);
            GUI.DrawTexture(ajudaBackArea, ajudaBack);
            // Page 0 has only a forward button, page 1 has both arrows, and page 2 has back plus
            // an OK button drawn in the forward slot.
            if (currentScreen == 0)
            {
                GUI.DrawTexture(imgJogarArea, imgJogar);
                GUI.Label(new Rect((screenScale.width - 200) / 2, (screenScale.height - 530) / 2, 200, 50), LanguageHandler.Translate("titulo_como_jogar"), TituloStyle);
                GUI.Label(new Rect((screenScale.width - 850) / 2, (screenScale.height - 530) / 2, 200, 500), LanguageHandler.Translate("ajuda_ecra1_texto1"), ElementosStyle);
                if (GUI.Button(ajudaAvancarArea, string.Empty, ajudaAvancarStyle))
                {
                    AudioHandler.instance.PlayMenuClick();
                    // The increment is inside the fade callback, not here, so the page stays the
                    // same this frame and changes only when CameraFade invokes the callback;
                    // FadeInAfter then fades in on the new page.
                    CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.15f, () => { ++this.currentScreen; FadeInAfter(); });
                }
            }
            else if (currentScreen == 1)
            {
                GUI.DrawTexture(imgLuvasArea, imgLuvas);
                GUI.DrawTexture(imgBalizaArea, imgBaliza);
                GUI.Label(new Rect((screenScale.width - 200) / 2, (screenScale.height - 530) / 2, 200, 50), LanguageHandler.Translate("titulo_tipo_jogo"), TituloStyle);
                GUI.Label(new Rect((screenScale.width - 1024) / 2, (screenScale.height - 370) / 2, 1024, 100), LanguageHandler.Translate("ajuda_ecra2_texto1"), ElementosStyle);
                GUI.Label(new Rect((screenScale.width - 1024) / 2, (screenScale.height + 80) / 2, 1024, 100), LanguageHandler.Translate("ajuda_ecra2_texto2"), ElementosStyle);
                if (GUI.Button(ajudaAvancarArea, string.Empty, ajudaAvancarStyle))
                {
                    AudioHandler.instance.PlayMenuClick();
                    CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.15f, () => { ++this.currentScreen; FadeInAfter(); });
                }
                if (GUI.Button(ajudaRecuarArea, string.Empty, ajudaRecuarStyle))
                {
                    AudioHandler.instance.PlayMenuClick();
                    CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.15f, () => { --this.currentScreen; FadeInAfter(); });
                }
            }
            else if (currentScreen == 2)
            {
                GUI.DrawTexture(imgLixoArea, imgLixo);
                GUI.Label(new Rect((screenScale.width - 200) / 2, (screenScale.height - 530) / 2, 200, 50), LanguageHandler.Translate("titulo_atencao_ao_lixo"), TituloStyle);
                GUI.Label(new Rect((screenScale.width - 1024) / 2, (screenScale.height - 370) / 2, 1024, 100), LanguageHandler.Translate("ajuda_ecra3_texto1"), ElementosStyle);
                if (GUI.Button(ajudaAvancarArea, string.Empty, ajudaOKStyle))
                {
                    AudioHandler.instance.PlayMenuClick();
                    CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.15f, () => {
                        // Resetting to page 0 before switching to Entrada makes the next visit to
                        // help start on the first page.
                        this.currentScreen = 0;
                        ecraMenu.SetScreen(MenuScreen.Entrada);
                        FadeInAfter();
                    });
                }
                if (GUI.Button(ajudaRecuarArea, string.Empty, ajudaRecuarStyle))
                {
                    AudioHandler.instance.PlayMenuClick();
                    CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.15f, () => { --this.currentScreen; FadeInAfter(); });
                }
            }
            else
            {
                currentScreen = 0;
            }
        }
        GUI.matrix = oldMat;
    }

    private void FadeInAfter()
    {
        // Every transition in this class makes this same CameraFade2 call from inside its
        // CameraFade callback, after the state has changed.
        CameraFade2.StartAlphaFade(Color.black, true, 0.25f);
    }
}
