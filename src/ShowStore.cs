/*
 * Draws the in-app store screen with Unity's immediate-mode GUI, but only while the menu's
 * selected screen is the store, scaling all layout through the ScreenScale transform. Start
 * computes every rectangle once in virtual screen units, and OnGUI redraws from them each frame.
 * On the first frame the store reports ready, OnGUI fills two dictionaries, keyed by product id,
 * with descriptions and localized prices, and every later lookup depends on them. Four selector
 * cards set the chosen category, and four buy buttons then map their slot index and that category
 * to a product id passed to BuyProduct. While the store is not ready, a retry panel calls
 * LoadStore instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShowStore : MonoBehaviour
{
	public MenuScreens ecraMenu;
	public Texture fundoPagina;
	public Texture fundoCirculoTopo;
	public Texture iconeLoja;
	public GUIStyle okBtnStyle;
	public GUIStyle btnAjudaStyle;
	public GUIStyle btnRemoverPublicidadeFundoStyle;
	public GUIStyle btnRemoverPublicidadePrecoStyle;
	public GUIStyle btnEscolherItemLojaStyle;
	public GUIStyle btnEscolherItemLojaPackStyle;
	public GUIStyle lblEscolherItemLojaStyle;
	public GUIStyle fundoItensLojaStyle;
	public GUIStyle fundoItenCompraLojaStyle;
	public GUIStyle descricaoItemCompraLojaStyle;
	/// <summary>
	/// Indexes 0 to 3 stand for Vidas, Velocidade, Pontos and Pack here, in OnGUI and in
	/// GUIDrawSelector. The list starts as four null entries. The large icons are later cast to
	/// Texture2D for use as style backgrounds, so the assigned assets must be Texture2D.
	/// </summary>
	public List<Texture> iconeItemSeletorPowerUpGrande = new List<Texture>(new Texture[4]);
	public List<Texture> iconeItemSeletorPowerUpPequeno = new List<Texture>(new Texture[4]);
	private Rect fundoCirculoTopoArea;
	private Rect okBtnArea;
	private Rect fundoArea;
	private Rect iconeLojaArea;
	private Rect btnAjudaArea;
	private Rect btnRemoverPublicidadeFundoArea;
	private Rect btnEscolherVidasFundoArea;
	private Rect btnEscolherVelocidadeFundoArea;
	private Rect btnEscolherPontuacaoFundoArea;
	private Rect btnEscolherPackFundoArea;
	private Rect fundoItensLojaArea;
	/// <summary>
	/// Sized to four entries up front because Start assigns by index, and assigning by index to an
	/// empty List would throw.
	/// </summary>
	private List<Rect> btnItensLojaAreas = new List<Rect>(new Rect[4]);
	public Texture wifiTexture;
	public GUIStyle lblSemInternetStyle;
	public GUIStyle btnTentarNovamenteStyle;
	private Rect wifiTextureArea;
	private Rect lblSemInternetArea;
	private Rect btnTentarNovamenteArea;
	/// <summary>
	/// The chosen category decides which four products the buy buttons offer and which selector
	/// card is drawn last, on top of the item panel.
	/// </summary>
	private StoreItem itemLojaSelecionado;
	private ScreenScale screenScale;
	private PowerUpsManager powerUpsManager;
	private GeneralStoreManager generalStoreManager;
	/// <summary>
	/// Both dictionaries are filled once, on the first ready frame. itensDescricao being empty is
	/// the only marker that this filling has not happened yet.
	/// </summary>
	private Dictionary<string, string> precosLocalizados = new Dictionary<string, string>();
	private Dictionary<string, string> itensDescricao = new Dictionary<string, string>();

	/// <summary>
	/// Assumes a ScreenScale and a PowerUpsManager exist in the scene, because both are
	/// dereferenced without checks. Runs before the first OnGUI, which needs the rectangles set
	/// here.
	/// </summary>
	private void Start()
	{
		screenScale = (FindObjectOfType(typeof(ScreenScale)) as ScreenScale);
		powerUpsManager = (FindObjectOfType(typeof(PowerUpsManager)) as PowerUpsManager);
		generalStoreManager = new GoogleStoreManager();
		itemLojaSelecionado = StoreItem.Vidas;
		// Centres the page texture. For example, a virtual width of 1280 and a texture width of
		// 1024 give x = 128.
		fundoArea = new Rect((screenScale.width - fundoPagina.width) / 2f,
		                    (screenScale.height - fundoPagina.height) / 2f,
		                     fundoPagina.width, fundoPagina.height);
		fundoCirculoTopoArea = new Rect((screenScale.width - 512f) / 2f, -180f, 512f, 512f);
		iconeLojaArea = new Rect((screenScale.width - 256f) / 2f - 10f, -50f, 256f, 256f);
		okBtnArea = new Rect(10f, 10f, 128f, 128f);
		btnAjudaArea = new Rect(screenScale.width - 140f, 10f, 128f, 128f);
		// Centres the 210-wide button between the point 220 units right of the store icon's left
		// edge and the help button. With width 1280: help x = 1140, icon x = 502, so x = (1140 +
		// 502 + 10) / 2 = 826.
		btnRemoverPublicidadeFundoArea = new Rect((btnAjudaArea.x + iconeLojaArea.x + 220f - 210f) / 2f, 15f, 210f, 140f);
		// The four 230-wide selector cards span 469 units either side of the centre with 6-unit
		// gaps: -469, -233, +3 and +239 from the centre.
		float verticalStartPosition = (screenScale.height / 2f) - 120f;
		btnEscolherVidasFundoArea = new Rect((screenScale.width / 2f) - 460f - 9f, verticalStartPosition, 230f, 200f);
		btnEscolherVelocidadeFundoArea = new Rect((screenScale.width / 2f) - 230f - 3f, verticalStartPosition, 230f, 200f);
		btnEscolherPontuacaoFundoArea = new Rect((screenScale.width / 2f) + 3f, verticalStartPosition, 230f, 200f);
		btnEscolherPackFundoArea = new Rect((screenScale.width / 2f) + 230f + 9f, verticalStartPosition, 230f, 200f);
		// The panel starts 155 below the selectors' top, so it covers the bottom 45 units of each
		// 200-tall card. This overlap is why the drawing order in OnGUI matters.
		fundoItensLojaArea = new Rect((screenScale.width - 950f) / 2f, verticalStartPosition + 155f, 950f, 272f);
		for(int i = 0; i < 4; i++)
		{
			// Slots are 192 wide and step by 218, leaving 26-unit gaps. The last slot ends at 54 +
			// 3 × 218 + 192 = 900 inside the 950-wide panel.
			btnItensLojaAreas[i] = new Rect(fundoItensLojaArea.x + 54f + (i * 218), fundoItensLojaArea.y + 45f, 192f, 192f);
		}
		wifiTextureArea = new Rect((screenScale.width - 256f) / 2f, (screenScale.height - 256f) / 2f - 50f, 256f, 256f);
		lblSemInternetArea = new Rect((screenScale.width - 512) / 2f, screenScale.height / 2f - 50f, 512f, 300f);
		btnTentarNovamenteArea = new Rect((screenScale.width - 400f) / 2f, screenScale.height / 2f + 190f, 400f, 84f);
	}

	private void OnGUI()
	{
		// The matrix is saved here and restored at the end of OnGUI, so the scaling does not leak
		// into other GUI drawing in the same frame.
		Matrix4x4 originalMatrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(screenScale.position, Quaternion.identity, screenScale.scaleVector);
		if(ecraMenu.selectedScreen == MenuScreen.Loja)
		{
			GUI.DrawTexture(fundoArea, fundoPagina);
			GUI.DrawTexture(fundoCirculoTopoArea, fundoCirculoTopo);
			GUI.DrawTexture(iconeLojaArea, iconeLoja);
			// The screen switch runs in the fade's callback, once the screen has gone black.
			// FadeInAfter then reveals the new screen.
			if(GUI.Button(okBtnArea, string.Empty, okBtnStyle))
			{
				AudioHandler.instance.PlayMenuClick();
				CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.15f, delegate()
				{
					ecraMenu.SetScreen(MenuScreen.Entrada);
					FadeInAfter();
				});
			}
			if(GUI.Button(btnAjudaArea, string.Empty, btnAjudaStyle))
			{
				AudioHandler.instance.PlayMenuClick();
				CameraFade.StartAlphaFade(Color.black, false, 0.3f, 0.15f, delegate()
				{
					ecraMenu.SetScreen(MenuScreen.AjudaLoja);
					FadeInAfter();
				});
			}
			// Only when the store reports ready are the product dictionaries filled and read.
			// Otherwise the connection-failure panel is shown.
			if(GeneralStoreManager.lojaPronta)
			{
				// Dictionary.Add throws on a duplicate key, so this block must run only once. The
				// empty-dictionary check ensures that.
				if(itensDescricao.Count == 0)
				{
					itensDescricao.Add("defendecatedral.removeads", LanguageHandler.Translate("SUBSCREVER_REMOVER_PUBLICIDADE"));
					// Prices are read once and cached. A price that changes later is not picked up
					// while this component lives.
					precosLocalizados.Add("defendecatedral.removeads", generalStoreManager.GetProductPriceText("defendecatedral.removeads"));
					// Registers for the notification that carries this method's name. The direct
					// call that follows replaces the default text at once with the current
					// subscription state.
					NotificationCenter.DefaultCenter.AddObserver(this, "RemoverPublicidadeEndDateChanged");
					RemoverPublicidadeEndDateChanged();
					// Quantity captions drawn over each buy slot. Each category has four pack
					// tiers, and the Pack category has its own counts.
					itensDescricao.Add("defendecatedral.vidas_pack_1", "x 10");
					itensDescricao.Add("defendecatedral.velocidade_pack_1", "x 10");
					itensDescricao.Add("defendecatedral.pontos_pack_1", "x 10");
					itensDescricao.Add("defendecatedral.mixed_pack_1", "x 5");
					itensDescricao.Add("defendecatedral.vidas_pack_2", "x 30");
					itensDescricao.Add("defendecatedral.velocidade_pack_2", "x 30");
					itensDescricao.Add("defendecatedral.pontos_pack_2", "x 30");
					itensDescricao.Add("defendecatedral.mixed_pack_2", "x 20");
					itensDescricao.Add("defendecatedral.vidas_pack_3", "x 80");
					itensDescricao.Add("defendecatedral.velocidade_pack_3", "x 80");
					itensDescricao.Add("defendecatedral.pontos_pack_3", "x 80");
					itensDescricao.Add("defendecatedral.mixed_pack_3", "x 40");
					itensDescricao.Add("defendecatedral.vidas_pack_4", "x 200");
					itensDescricao.Add("defendecatedral.velocidade_pack_4", "x 200");
					itensDescricao.Add("defendecatedral.pontos_pack_4", "x 200");
					itensDescricao.Add("defendecatedral.mixed_pack_4", "x 100");
					precosLocalizados.Add("defendecatedral.vidas_pack_1", generalStoreManager.GetProductPriceText("defendecatedral.vidas_pack_1"));
					precosLocalizados.Add("defendecatedral.velocidade_pack_1", generalStoreManager.GetProductPriceText("defendecatedral.velocidade_pack_1"));
					precosLocalizados.Add("defendecatedral.pontos_pack_1", generalStoreManager.GetProductPriceText("defendecatedral.pontos_pack_1"));
					precosLocalizados.Add("defendecatedral.mixed_pack_1", generalStoreManager.GetProductPriceText("defendecatedral.mixed_pack_1"));
					precosLocalizados.Add("defendecatedral.vidas_pack_2", generalStoreManager.GetProductPriceText("defendecatedral.vidas_pack_2"));
					precosLocalizados.Add("defendecatedral.velocidade_pack_2", generalStoreManager.GetProductPriceText("defendecatedral.velocidade_pack_2"));
					precosLocalizados.Add("defendecatedral.pontos_pack_2", generalStoreManager.GetProductPriceText("defendecatedral.pontos_pack_2"));
					precosLocalizados.Add("defendecatedral.mixed_pack_2", generalStoreManager.GetProductPriceText("defendecatedral.mixed_pack_2"));
					precosLocalizados.Add("defendecatedral.vidas_pack_3", generalStoreManager.GetProductPriceText("defendecatedral.vidas_pack_3"));
					precosLocalizados.Add("defendecatedral.velocidade_pack_3", generalStoreManager.GetProductPriceText("defendecatedral.velocidade_pack_3"));
					precosLocalizados.Add("defendecatedral.pontos_pack_3", generalStoreManager.GetProductPriceText("defendecatedral.pontos_pack_3"));
					precosLocalizados.Add("defendecatedral.mixed_pack_3", generalStoreManager.GetProductPriceText("defendecatedral.mixed_pack_3"));
					precosLocalizados.Add("defendecatedral.vidas_pack_4", generalStoreManager.GetProductPriceText("defendecatedral.vidas_pack_4"));
					precosLocalizados.Add("defendecatedral.velocidade_pack_4", generalStoreManager.GetProductPriceText("defendecatedral.velocidade_pack_4"));
					precosLocalizados.Add("defendecatedral.pontos_pack_4", generalStoreManager.GetProductPriceText("defendecatedral.pontos_pack_4"));
					precosLocalizados.Add("defendecatedral.mixed_pack_4", generalStoreManager.GetProductPriceText("defendecatedral.mixed_pack_4"));
				}
				// The price label is drawn over the same rectangle as the button, in its own
				// style, after the button.
				if(GUI.Button(btnRemoverPublicidadeFundoArea, itensDescricao["defendecatedral.removeads"], btnRemoverPublicidadeFundoStyle))
				{
					AudioHandler.instance.PlayMenuClick();
					generalStoreManager.BuyProduct("defendecatedral.removeads");
				}
				GUI.Label(btnRemoverPublicidadeFundoArea, precosLocalizados["defendecatedral.removeads"], btnRemoverPublicidadePrecoStyle);
				// Unselected cards are drawn before the item panel so the panel covers their lower
				// edge. The selected card is drawn again after the panel so it stays on top.
				if(itemLojaSelecionado != StoreItem.Vidas)
				{
					GUIDrawSelector(StoreItem.Vidas);
				}
				if(itemLojaSelecionado != StoreItem.Velocidade)
				{
					GUIDrawSelector(StoreItem.Velocidade);
				}
				if(itemLojaSelecionado != StoreItem.Pontos)
				{
					GUIDrawSelector(StoreItem.Pontos);
				}
				if(itemLojaSelecionado != StoreItem.Pack)
				{
					GUIDrawSelector(StoreItem.Pack);
				}
				// A label with empty text is used only to draw the panel background from its
				// style.
				GUI.Label(fundoItensLojaArea, string.Empty, fundoItensLojaStyle);
				// Mutates the shared style's normal and hover backgrounds every frame. GUIStyle is
				// a reference type, so this change persists in the style itself.
				switch(itemLojaSelecionado)
				{
					case StoreItem.Vidas:
						descricaoItemCompraLojaStyle.normal.background = (Texture2D)iconeItemSeletorPowerUpGrande[0];
						descricaoItemCompraLojaStyle.hover.background = (Texture2D)iconeItemSeletorPowerUpGrande[0];
						break;
					case StoreItem.Velocidade:
						descricaoItemCompraLojaStyle.normal.background = (Texture2D)iconeItemSeletorPowerUpGrande[1];
						descricaoItemCompraLojaStyle.hover.background = (Texture2D)iconeItemSeletorPowerUpGrande[1];
						break;
					case StoreItem.Pontos:
						descricaoItemCompraLojaStyle.normal.background = (Texture2D)iconeItemSeletorPowerUpGrande[2];
						descricaoItemCompraLojaStyle.hover.background = (Texture2D)iconeItemSeletorPowerUpGrande[2];
						break;
					case StoreItem.Pack:
						descricaoItemCompraLojaStyle.normal.background = (Texture2D)iconeItemSeletorPowerUpGrande[3];
						descricaoItemCompraLojaStyle.hover.background = (Texture2D)iconeItemSeletorPowerUpGrande[3];
						break;
				}
				// Slot i offers pack tier i + 1 of the chosen category. For example, Pontos with i
				// = 2 gives product pontos_pack_3, its cached price as button text and "x 80" as
				// its caption.
				for(int i = 0; i < 4; i++)
				{
					string buyLabel = string.Empty;
					string descriptionLabel = string.Empty;
					string productId = string.Empty;
					switch(i)
					{
						case 0:
							if(itemLojaSelecionado == StoreItem.Vidas)
							{
								buyLabel = precosLocalizados["defendecatedral.vidas_pack_1"];
								descriptionLabel = itensDescricao["defendecatedral.vidas_pack_1"];
								productId = "defendecatedral.vidas_pack_1";
							}
							else if(itemLojaSelecionado == StoreItem.Velocidade)
							{
								buyLabel = precosLocalizados["defendecatedral.velocidade_pack_1"];
								descriptionLabel = itensDescricao["defendecatedral.velocidade_pack_1"];
								productId = "defendecatedral.velocidade_pack_1";
							}
							else if(itemLojaSelecionado == StoreItem.Pontos)
							{
								buyLabel = precosLocalizados["defendecatedral.pontos_pack_1"];
								descriptionLabel = itensDescricao["defendecatedral.pontos_pack_1"];
								productId = "defendecatedral.pontos_pack_1";
							}
							else if(itemLojaSelecionado == StoreItem.Pack)
							{
								buyLabel = precosLocalizados["defendecatedral.mixed_pack_1"];
								descriptionLabel = itensDescricao["defendecatedral.mixed_pack_1"];
								productId = "defendecatedral.mixed_pack_1";
							}
							break;
						case 1:
							if(itemLojaSelecionado == StoreItem.Vidas)
							{
								buyLabel = precosLocalizados["defendecatedral.vidas_pack_2"];
								descriptionLabel = itensDescricao["defendecatedral.vidas_pack_2"];
								productId = "defendecatedral.vidas_pack_2";
							}
							else if(itemLojaSelecionado == StoreItem.Velocidade)
							{
								buyLabel = precosLocalizados["defendecatedral.velocidade_pack_2"];
								descriptionLabel = itensDescricao["defendecatedral.velocidade_pack_2"];
								productId = "defendecatedral.velocidade_pack_2";
							}
							else if(itemLojaSelecionado == StoreItem.Pontos)
							{
								buyLabel = precosLocalizados["defendecatedral.pontos_pack_2"];
								descriptionLabel = itensDescricao["defendecatedral.pontos_pack_2"];
								productId = "defendecatedral.pontos_pack_2";
							}
							else if(itemLojaSelecionado == StoreItem.Pack)
							{
								buyLabel = precosLocalizados["defendecatedral.mixed_pack_2"];
								descriptionLabel = itensDescricao["defendecatedral.mixed_pack_2"];
								productId = "defendecatedral.mixed_pack_2";
							}
							break;
						case 2:
							if(itemLojaSelecionado == StoreItem.Vidas)
							{
								buyLabel = precosLocalizados["defendecatedral.vidas_pack_3"];
								descriptionLabel = itensDescricao["defendecatedral.vidas_pack_3"];
								productId = "defendecatedral.vidas_pack_3";
							}
							else if(itemLojaSelecionado == StoreItem.Velocidade)
							{
								buyLabel = precosLocalizados["defendecatedral.velocidade_pack_3"];
								descriptionLabel = itensDescricao["defendecatedral.velocidade_pack_3"];
								productId = "defendecatedral.velocidade_pack_3";
							}
							else if(itemLojaSelecionado == StoreItem.Pontos)
							{
								buyLabel = precosLocalizados["defendecatedral.pontos_pack_3"];
								descriptionLabel = itensDescricao["defendecatedral.pontos_pack_3"];
								productId = "defendecatedral.pontos_pack_3";
							}
							else if(itemLojaSelecionado == StoreItem.Pack)
							{
								buyLabel = precosLocalizados["defendecatedral.mixed_pack_3"];
								descriptionLabel = itensDescricao["defendecatedral.mixed_pack_3"];
								productId = "defendecatedral.mixed_pack_3";
							}
							break;
						case 3:
							if(itemLojaSelecionado == StoreItem.Vidas)
							{
								buyLabel = precosLocalizados["defendecatedral.vidas_pack_4"];
								descriptionLabel = itensDescricao["defendecatedral.vidas_pack_4"];
								productId = "defendecatedral.vidas_pack_4";
							}
							else if(itemLojaSelecionado == StoreItem.Velocidade)
							{
								buyLabel = precosLocalizados["defendecatedral.velocidade_pack_4"];
								descriptionLabel = itensDescricao["defendecatedral.velocidade_pack_4"];
								productId = "defendecatedral.velocidade_pack_4";
							}
							else if(itemLojaSelecionado == StoreItem.Pontos)
							{
								buyLabel = precosLocalizados["defendecatedral.pontos_pack_4"];
								descriptionLabel = itensDescricao["defendecatedral.pontos_pack_4"];
								productId = "defendecatedral.pontos_pack_4";
							}
							else if(itemLojaSelecionado == StoreItem.Pack)
							{
								buyLabel = precosLocalizados["defendecatedral.mixed_pack_4"];
								descriptionLabel = itensDescricao["defendecatedral.mixed_pack_4"];
								productId = "defendecatedral.mixed_pack_4";
							}
							break;
					}
					// The button shows the price, and the label drawn over it shows the quantity
					// on top of the category's large icon.
					if(GUI.Button(btnItensLojaAreas[i], buyLabel, fundoItenCompraLojaStyle))
					{
						AudioHandler.instance.PlayMenuClick();
						generalStoreManager.BuyProduct(productId);
					}
					GUI.Label(btnItensLojaAreas[i], descriptionLabel, descricaoItemCompraLojaStyle);
				}
				if(itemLojaSelecionado == StoreItem.Vidas)
				{
					GUIDrawSelector(StoreItem.Vidas);
				}
				if(itemLojaSelecionado == StoreItem.Velocidade)
				{
					GUIDrawSelector(StoreItem.Velocidade);
				}
				if(itemLojaSelecionado == StoreItem.Pontos)
				{
					GUIDrawSelector(StoreItem.Pontos);
				}
				if(itemLojaSelecionado == StoreItem.Pack)
				{
					GUIDrawSelector(StoreItem.Pack);
				}
			}
			else
			{
				// Offline panel, shown while the store is not ready. It stays on screen until a
				// retry succeeds.
				GUI.DrawTexture(wifiTextureArea, wifiTexture);
				GUI.Label(lblSemInternetArea, LanguageHandler.Translate("FALHA_ACESSO_LOJA_ONLINE"), lblSemInternetStyle);
				if(GUI.Button(btnTentarNovamenteArea, LanguageHandler.Translate("BOTAO_TENTAR_NOVAMENTE"), btnTentarNovamenteStyle))
				{
					AudioHandler.instance.PlayMenuClick();
					// Once the store reports ready, the next OnGUI pass shows the full store and
					// fills the dictionaries.
					generalStoreManager.LoadStore();
				}
			}
		}
		GUI.matrix = originalMatrix;
	}

	/// <summary>
	/// Draws one selector card and makes the given category the chosen one when the card is
	/// clicked. The three power-up categories show the player's available count for that power-up
	/// as the button text. Pack has no matching power-up, so powerUp stays NULL and the card shows
	/// no count and uses the pack background style. A click changes itemLojaSelecionado at once, so
	/// any drawing after it in the same OnGUI pass already sees the new choice.
	/// </summary>
	private void GUIDrawSelector(StoreItem storeItem)
	{
		PowerUp powerUp = PowerUp.NULL;
		Rect selectorFundoArea = new Rect();
		GUIStyle fundoStyle = btnEscolherItemLojaStyle;
		string itemText = string.Empty;
		int iconeIndex = 0;
		switch(storeItem)
		{
			case StoreItem.Vidas:
				powerUp = PowerUp.Vida;
				selectorFundoArea = btnEscolherVidasFundoArea;
				itemText = LanguageHandler.Translate("PowerUpVida");
				iconeIndex = 0;
				break;
			case StoreItem.Velocidade:
				powerUp = PowerUp.Velocidade;
				selectorFundoArea = btnEscolherVelocidadeFundoArea;
				itemText = LanguageHandler.Translate("PowerUpVelocidade");
				iconeIndex = 1;
				break;
			case StoreItem.Pontos:
				powerUp = PowerUp.Pontos;
				selectorFundoArea = btnEscolherPontuacaoFundoArea;
				itemText = LanguageHandler.Translate("PowerUpPontos");
				iconeIndex = 2;
				break;
			case StoreItem.Pack:
				selectorFundoArea = btnEscolherPackFundoArea;
				fundoStyle = btnEscolherItemLojaPackStyle;
				itemText = LanguageHandler.Translate("StoreItemPack");
				iconeIndex = 3;
				break	;
		}
		if(powerUp != PowerUp.NULL)
		{
			if(GUI.Button(selectorFundoArea, (string.Empty + powerUpsManager.GetAvailablePowerUps(powerUp)), fundoStyle))
			{
				AudioHandler.instance.PlayMenuClick();
				itemLojaSelecionado = storeItem;
			}
		}
		else if(GUI.Button(selectorFundoArea, string.Empty, fundoStyle))
		{
			AudioHandler.instance.PlayMenuClick();
			itemLojaSelecionado = storeItem;
		}
		GUI.Label(selectorFundoArea, itemText, lblEscolherItemLojaStyle);
		// Centres the 128-unit icon in the 230-wide card: (230 - 128) / 2 = 51.
		GUI.DrawTexture(new Rect(selectorFundoArea.x + 51f, selectorFundoArea.y + 5f, 128f, 128f), iconeItemSeletorPowerUpPequeno[iconeIndex]);
	}

	/// <summary>
	/// Called from the fade-out callbacks after the screen switch. It starts the opposite fade on
	/// CameraFade2 to reveal the new screen.
	/// </summary>
	private void FadeInAfter()
	{
		CameraFade2.StartAlphaFade(Color.black, true, 0.25f);
	}

	/// <summary>
	/// Sets the remove-ads caption from the subscription end date. A date before today restores the
	/// subscribe text. Today or later shows the "valid until" text followed by the short date in
	/// the current culture. DateTime.Today is midnight, so an end date later on the current day
	/// compares greater and still counts as valid.
	/// </summary>
	private void RemoverPublicidadeEndDateChanged()
	{
		DateTime endDate = generalStoreManager.GetRemoveAdsSubscriptionEndDate();
		if(endDate.CompareTo(DateTime.Today) < 0)
		{
			itensDescricao["defendecatedral.removeads"] = LanguageHandler.Translate("SUBSCREVER_REMOVER_PUBLICIDADE");
		}
		else
		{
			itensDescricao["defendecatedral.removeads"] = LanguageHandler.Translate("REMOVER_PUBLICIDADE_VALIDA_ATE") + endDate.ToShortDateString();
		}
	}
}
