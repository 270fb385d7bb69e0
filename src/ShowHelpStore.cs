/*
 * Draws a four-page help screen for the store with Unity's immediate-mode GUI while MenuScreens
 * reports the AjudaLoja screen. Each page shows the entries of screensTextures and
 * iconeItemSeletorPowerUpPequeno at index currentScreen, plus a translated title and description.
 * Start builds the rectangles once from the ScreenScale virtual size, and OnGUI draws the current
 * page and its arrows. Page changes run inside callbacks given to CameraFade.StartAlphaFade, each
 * followed by FadeInAfter, and the last page's OK button resets to page 0 and returns the menu to
 * Loja.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowHelpStore : MonoBehaviour
{
    public MenuScreens ecraMenu;

    //Images
    public Texture fundoPagina;
    /// <summary>
    /// Both lists are indexed by currentScreen on pages 0 to 3, so each must hold at least four
    /// entries, one per page, in page order.
    /// </summary>
    public List<Texture> iconeItemSeletorPowerUpPequeno = new List<Texture>{null,null,null,null};
    public List<Texture> screensTextures = new List<Texture>{null,null,null,null};
    public Texture ajudaBack;

    //Styles
    public GUIStyle ajudaSetaTopoStyle;
    public GUIStyle ajudaAvancarStyle;
    public GUIStyle ajudaRecuarStyle;
    public GUIStyle ajudaOKStyle;
    public GUIStyle ajudaDescricaoStyle;

    private ScreenScale screenScale;

    private Rect fundoCirculoTopoArea;
    private Rect fundoArea;
    private Rect ajudaSetaTopoArea;
    private Rect ajudaAvancarArea;
    private Rect ajudaRecuarArea;
    private Rect ajudaBackArea;
    private Rect ajudaDescricaoArea;
    private Rect ajudaScreenArea;
    private Rect iconeItemSeletorPowerUpArea;

    /// <summary>
    /// Page index 0 to 3; out-of-range values fall into the final else and are reset to 0.
    /// </summary>
    private int currentScreen = 0;

    // Use this for initialization
    void Start()
    {
        screenScale = FindObjectOfType(typeof(ScreenScale)) as ScreenScale;

        fundoArea = new Rect((screenScale.width - fundoPagina.width) / 2, (screenScale.height - fundoPagina.height) / 2, fundoPagina.width, fundoPagina.height); // Fundo
        ajudaBackArea = new Rect((screenScale.width - 1024) / 2, (screenScale.height - 1024) / 2, 1024, 1024);
        // Same mirrored arrow layout as the game help screen: forward starts at width/2 + 320 and
        // back at width/2 - 448, both 128 square at y (height - 614)/2.
        ajudaAvancarArea = new Rect((screenScale.width + 640) / 2, (screenScale.height - 614) / 2, 128, 128);
        ajudaRecuarArea = new Rect((screenScale.width - 896) / 2, (screenScale.height - 614) / 2, 128, 128);
        // The title box is centred horizontally, with its top 312 units above the vertical centre;
        // with height 768 that is y 72.
        ajudaSetaTopoArea = new Rect((screenScale.width - 230) / 2, screenScale.height / 2 - 312, 230, 200);
        // The expression reduces to y = height/2 + 180, so with height 768 the description strip
        // starts at 564, below the centred page image.
        ajudaDescricaoArea = new Rect((screenScale.width - 1024) / 2, (screenScale.height - 100 + 460) / 2, 1024, 100);
        ajudaScreenArea = new Rect((screenScale.width - 1024) / 2, (screenScale.height - 1024) / 2, 1024, 1024);
        // The 51 offset centres the 128-wide icon in the 230-wide title box, since (230 - 128) / 2
        // = 51; the icon also sits 5 units below the box top and moves with it.
        iconeItemSeletorPowerUpArea = new Rect(ajudaSetaTopoArea.x + 51, ajudaSetaTopoArea.y + 5, 128, 128);
    }

    void OnGUI()
    {

        Matrix4x4 oldMat = GUI.matrix;
        // Switches GUI drawing to virtual-screen coordinates; the previous matrix is restored at
        // the end of OnGUI.
        GUI.matrix = Matrix4x4.TRS(screenScale.position, Quaternion.identity, screenScale.scaleVector);

        if (ecraMenu.selectedScreen == MenuScreen.AjudaLoja)
        {
            GUI.DrawTexture(fundoArea, fundoPagina);
            GUI.DrawTexture(ajudaBackArea, ajudaBack);
            // The four page branches differ only in their translation keys, the textures picked by
            // currentScreen, and their buttons: page 0 has no back arrow, and page 3 uses
            // ajudaOKStyle in the forward slot.
            if (currentScreen == 0)
            {
                GUI.DrawTexture(ajudaScreenArea, screensTextures[currentScreen]);
                GUI.Label(ajudaSetaTopoArea, LanguageHandler.Translate("PowerUpVida"), ajudaSetaTopoStyle);
                GUI.DrawTexture(iconeItemSeletorPowerUpArea, iconeItemSeletorPowerUpPequeno[currentScreen]);
                GUI.Label(ajudaDescricaoArea, LanguageHandler.Translate("TEXTO_AJUDA_LOJA_VIDAS"), ajudaDescricaoStyle);
                if (GUI.Button(ajudaAvancarArea, string.Empty, ajudaAvancarStyle))
                {
                    AudioHandler.instance.PlayMenuClick();
                    // Incrementing inside the callback leaves the current page drawn until
                    // CameraFade invokes it.
                    CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.15f, () => { ++this.currentScreen; FadeInAfter(); });
                }
            }
            else if (currentScreen == 1)
            {
                GUI.DrawTexture(ajudaScreenArea, screensTextures[currentScreen]);
                GUI.Label(ajudaSetaTopoArea, LanguageHandler.Translate("PowerUpVelocidade"), ajudaSetaTopoStyle);
                GUI.DrawTexture(iconeItemSeletorPowerUpArea, iconeItemSeletorPowerUpPequeno[currentScreen]);
                GUI.Label(ajudaDescricaoArea, LanguageHandler.Translate("TEXTO_AJUDA_LOJA_VELOCIDADE"), ajudaDescricaoStyle);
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
                GUI.DrawTexture(ajudaScreenArea, screensTextures[currentScreen]);
                GUI.Label(ajudaSetaTopoArea, LanguageHandler.Translate("PowerUpPontos"), ajudaSetaTopoStyle);
                GUI.DrawTexture(iconeItemSeletorPowerUpArea, iconeItemSeletorPowerUpPequeno[currentScreen]);
                GUI.Label(ajudaDescricaoArea, LanguageHandler.Translate("TEXTO_AJUDA_LOJA_PONTOS"), ajudaDescricaoStyle);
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
            else if (currentScreen == 3)
            {
                GUI.DrawTexture(ajudaScreenArea, screensTextures[currentScreen]);
                GUI.Label(ajudaSetaTopoArea, LanguageHandler.Translate("StoreItemPack"), ajudaSetaTopoStyle);
                GUI.DrawTexture(iconeItemSeletorPowerUpArea, iconeItemSeletorPowerUpPequeno[currentScreen]);
                GUI.Label(ajudaDescricaoArea, LanguageHandler.Translate("TEXTO_AJUDA_LOJA_MISTO"), ajudaDescricaoStyle);
                if (GUI.Button(ajudaAvancarArea, string.Empty, ajudaOKStyle))
                {
                    AudioHandler.instance.PlayMenuClick();
                    CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.15f, () => {
                        // Reset before leaving so that the next visit starts on page 0.
                        this.currentScreen = 0;
                        ecraMenu.SetScreen(MenuScreen.Loja);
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
        CameraFade2.StartAlphaFade(Color.black, true, 0.25f);
    }
}
