/*
 * Runs the driver-selection menu. At Start it fills a fixed table of 32 driver types and
 * instantiates one hidden 3D model per type off screen. It then fills two horizontal snap scrolls
 * with buttons, split by each model's male flag. Picking a driver goes through
 * instantiateCharacter, which activates that model, records it as the last viewed driver and sets
 * the price and buy/get/play buttons from its store entry. A per-frame coroutine slides the
 * selected model into view and pushes the others off screen. Back, moto, next and store start a
 * second coroutine that drags every model further left, play the exit animation and then switch
 * GUI. Purchases use coins, in-app purchase, free-driver credits or five rewarded videos.
 */
using System.Collections;
using System.Collections.Generic;
using AlbeTix.Store;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class UiCharacterSelection : MonoBehaviour
{
	[SerializeField]
	private HorizontalScrollSnap _hspMale;
	[SerializeField]
	private HorizontalScrollSnap _hspFemale;
	[SerializeField]
	private GameObject _btnPrefab;
	[SerializeField]
	private Text _textCoins;
	[SerializeField]
	private GameObject _btnPlay;
	[SerializeField]
	private GameObject _btnBack;
	[SerializeField]
	private GameObject _btnMoto;
	[SerializeField]
	private GameObject _btnBuy;
	[SerializeField]
	private GameObject _btnBuyVideo;
    [SerializeField]
    private Text _btnBuyVideoText;
    [SerializeField]
	private GameObject _btnStore;
	[SerializeField]
	private GameObject _priceCoins;
	[SerializeField]
	private GameObject _priceCash;
	[SerializeField]
	private Text _textPrice;
	[SerializeField]
	private Text _textPriceCash;
	private bool _isIap;

	[SerializeField]
	private GameObject _btnGet;
	[SerializeField]
	private Language.Components.StringLanguageSettings _txtGetDriver;

	[SerializeField]
	private bool _canDrag;

	/// <summary>
	/// Holds one instantiated model per entry of drivers, added in the same order by
	/// instantiateCharacterList.
	/// </summary>
	private List<GameObject> _characterList;

	/// <summary>
	/// Starts as Configuration's last viewed driver. fillScroll uses it to find the starting page.
	/// </summary>
	private eDriver _selectedCharacterType;
	/// <summary>
	/// The model currently shown in the centre. It stays null until instantiateCharacter runs, so
	/// dragDriver must not be reached before a driver is picked.
	/// </summary>
	private GameObject _selectedCharacter;

	public HorizontalScrollSnap HspMale
	{
		get
		{
			return _hspMale;
		}
	}

	public HorizontalScrollSnap HspFemale
	{
		get
		{
			return _hspFemale;
		}
	}

	/// <summary>
	/// fillScroll overwrites this to match whichever scroll holds the last viewed driver. If that
	/// driver is in neither list, the default true stands.
	/// </summary>
	private bool _selectedIsMale = true;
	/// <summary>
	/// Display order of all drivers. Males and females keep separate running indices in fillScroll,
	/// so this order sets the button order within each scroll.
	/// </summary>
	private eDriver[] drivers = new eDriver[32];

	/// <summary>
	/// Page in each scroll that holds the last viewed driver. It stays 0 for the scroll that
	/// doesn't contain it.
	/// </summary>
	private int startIndexMale;
	private int startIndexFemale;

	/// <summary>
	/// Models park at x = -10. iMoveCharacter deactivates a non-selected model once its x drops
	/// below -8.
	/// </summary>
	private Vector3 _offScreenPosition = new Vector3(-10f, 0, -2.5f);
	private Vector3 _onScreenPosition = new Vector3(-0.1f, -0.2f, -2.5f);
	private Vector3 _onScreenRotation = new Vector3(0, 180, 0);

	private DragMouseOrbit _dragMouseOrbit;
	/// <summary>
	/// Vector3.zero means no drag is in progress. dragDriver tests for it and resetRotation
	/// restores it.
	/// </summary>
	private Vector3 _lastPosition = Vector3.zero;

	private List<sCharacterImage> _listImage;

	/// <summary>
	/// Order matters here: the drivers table must be filled before instantiateCharacterList and
	/// fillScroll iterate it, and fillScroll needs _characterList because GetIsMale reads each
	/// model's CarDriver.
	/// </summary>
	private void Start()
	{
		_inTutorial = Configuration.Instance.GetTutorialState() != MenuTutorial.eTutorialState.finished;
		_btnBack.SetActive(!_inTutorial);

		_animator = GetComponent<Animator>();
		drivers[0] = eDriver.DriverMale1;
        drivers[1] = eDriver.DriverFemale1;
        drivers[2] = eDriver.DriverMale2;
        drivers[3] = eDriver.DriverFemale2;
        drivers[4] = eDriver.DriverMale3;
        drivers[5] = eDriver.DriverFemale3;
        drivers[6] = eDriver.DriverMale4;
        drivers[7] = eDriver.DriverFemale4;
        drivers[8] = eDriver.DriverMale5;
        drivers[9] = eDriver.DriverFemale5;
        drivers[10] = eDriver.DriverMale6;
        drivers[11] = eDriver.DriverFemale6;
        drivers[12] = eDriver.DriverMale7;
        drivers[13] = eDriver.DriverFemale7;
        drivers[14] = eDriver.DriverMale8;
        drivers[15] = eDriver.DriverFemale8;
        drivers[16] = eDriver.DriverMale9;
        drivers[17] = eDriver.DriverMale10;
        drivers[18] = eDriver.DriverMale11;
        drivers[19] = eDriver.DriverFemale9;
        drivers[20] = eDriver.DriverFemale10;
        drivers[21] = eDriver.DriverFemale11;
        drivers[22] = eDriver.DriverFemale12;
        drivers[23] = eDriver.DriverFemale13;
        drivers[24] = eDriver.DriverFemale14;
        drivers[25] = eDriver.DriverFemale15;
        drivers[26] = eDriver.DriverFemale16;
        drivers[27] = eDriver.DriverMale12;
        drivers[28] = eDriver.DriverMale13;
        drivers[29] = eDriver.DriverMale14;
        drivers[30] = eDriver.DriverMale15;
        drivers[31] = eDriver.DriverMale16;
        
        _listImage = PrefabsList.Instance.GetCharacterIcons();
		_selectedCharacterType = Configuration.Instance.LastDriverViewed;
		_characterList = new List<GameObject>();
		instantiateCharacterList();
		_dragMouseOrbit = FindObjectOfType<DragMouseOrbit>();

		fillScroll();

		if (_selectedIsMale)
		{
			SelectMaleDrivers();
		}
		else
		{
			SelectFemaleDrivers();
		}

		// Invoke looks centerPage up by its string name, so renaming that method silently disables
		// this delayed recentring.
		Invoke("centerPage", 0.1f);

		// Hides the template button itself; only its clones added to the scrolls remain visible.
		_btnPrefab.SetActive(false);
		RefreshTextCoins();
        
        StartCoroutine(iMoveCharacter());
        cam = FindObjectOfType<Camera>();
        _aspect = cam.aspect;
        // Raises the camera by half the distance of the aspect ratio from 1.77. For example,
        // aspect 1.33 gives 0.22, so y = 1.52, while 1.77 keeps y at 1.3.
        float _y = Mathf.Abs(_aspect - 1.77f) / 2f;
        cam.transform.localPosition = new Vector3(cam.transform.localPosition.x, 1.3f + _y, cam.transform.localPosition.z);
    }

	private Camera cam;
	private float _aspect;
	private Animator _animator;
	private bool _inTutorial;
	
	/// <summary>
	/// Never finishes by itself; it runs every frame until this object is destroyed. Every model,
	/// active or not, eases toward x = -15 by a fraction of 2 × deltaTime per frame.
	/// </summary>
	private IEnumerator iMoveCharacterBack()
	{
		while (true)
		{
			yield return null;
			foreach (GameObject character in _characterList)
			{
				character.transform.position = Vector3.Lerp(character.transform.position, _offScreenPosition - new Vector3(5, 0f, 0f), 2f * Time.deltaTime);
				character.transform.eulerAngles = Vector3.Lerp(character.transform.eulerAngles, _onScreenRotation, 4f * Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Only active models move. The selected one eases to the on-screen point without touching its
	/// rotation, so any drag rotation is kept. Others ease off screen, turn back to the default
	/// angle and deactivate near the park point, which is why getCharacter reactivates its result.
	/// </summary>
	private IEnumerator iMoveCharacter()
	{
		while (true)
		{
			yield return null;
			foreach (GameObject character in _characterList)
			{
				if (character.activeSelf == true)
				{
					if (character == _selectedCharacter)
					{
						character.transform.position = Vector3.Lerp(character.transform.position, _onScreenPosition, 4f * Time.deltaTime);
					}
					else
					{
						character.transform.position = Vector3.Lerp(character.transform.position, _offScreenPosition, 4f * Time.deltaTime);
						character.transform.eulerAngles = Vector3.Lerp(character.transform.eulerAngles, _onScreenRotation, 4f * Time.deltaTime);
						if (character.transform.position.x < _offScreenPosition.x + 2)
						{
							character.SetActive(false);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Centres on the page found at Start, not on the current selection. The animation is skipped
	/// during the tutorial.
	/// </summary>
	public void SelectMaleDrivers()
	{
		if (!_inTutorial)
		{
			_animator.Play("SelectMale");
		}
		HspMale.centerPage(startIndexMale);
	}

	public void SelectFemaleDrivers()
	{
		if (!_inTutorial)
		{
			_animator.Play("SelectFemale");
		}
		HspFemale.centerPage(startIndexFemale);
	}

	/// <summary>
	/// Model scale grows as the aspect ratio drops below 1.75. For example, aspect 1.33 gives 1.042
	/// and aspect 2.0 gives 0.975.
	/// </summary>
	private void instantiateCharacterList()
	{
        cam = FindObjectOfType<Camera>();
        _aspect = cam.aspect;
        float _scale = (1.75f - _aspect) / 10 + 1f;
        for (int i = 0; i < drivers.Length; i++)
		{
			GameObject _driver = Instantiate(PrefabsList.Instance.getDriver(drivers[i]), _offScreenPosition, Quaternion.Euler(_onScreenRotation));
			_driver.transform.eulerAngles = _onScreenRotation;
			_driver.transform.localScale = Vector3.one * _scale;
			_driver.SetActive(false);
			_characterList.Add(_driver);
		}
	}

	/// <summary>
	/// Linear search by CarDriver.DriverType. It activates the match so iMoveCharacter starts
	/// moving it, and returns null when no model has that type.
	/// </summary>
	private GameObject getCharacter(eDriver pType)
	{
		GameObject Character = null;
		foreach (GameObject _driver in _characterList)
		{
			if (_driver.GetComponent<CarDriver>().DriverType == pType)
			{
				Character = _driver;
				Character.SetActive(true);
				return Character;
			}
		}

		return Character;
	}

	/// <summary>
	/// Returns false both for a female model and for a type with no model, so such a type is placed
	/// in the female scroll.
	/// </summary>
	private bool GetIsMale(eDriver mDriver)
	{
		bool isMale = false;
		foreach (GameObject _driver in _characterList)
		{
			if (_driver.GetComponent<CarDriver>().DriverType == mDriver)
			{
				if (_driver.GetComponent<CarDriver>().IsMale)
				{
					isMale = true;
				}
				break;
			}
		}

		return isMale;
	}


	/// <summary>
	/// _icon is carried across iterations, so a driver with no matching icon entry reuses the
	/// previous driver's icon, or null for the first.
	/// </summary>
	private void fillScroll()
	{
		Sprite _icon = null;
		int indexMale = 0;
		int indexFemale = 0;

		for (int i = 0; i < drivers.Length; i++)
		{
			GameObject _item = Instantiate(_btnPrefab);

			eDriver driver = drivers[i];
			foreach (var item in PrefabsList.Instance.GetCharacterIcons())
			{
				if (item.type == driver)
				{
					_icon = item.image;
					break;
				}
			}

			if (GetIsMale(driver))
			{
				_item.GetComponent<ButtonCharacter>().createButton(driver, HspMale, indexMale, _icon);
				HspMale.AddChild(_item);
				if (driver == _selectedCharacterType)
				{
					startIndexMale = indexMale;
					// Hides the scroll that does not hold the last viewed driver by squashing its
					// Y scale to 0.
					HspFemale.gameObject.transform.localScale = new Vector3(1, 0, 1);
					_selectedIsMale = true;
				}
				indexMale += 1;
			}
			else
			{
				_item.GetComponent<ButtonCharacter>().createButton(driver, HspFemale, indexFemale, _icon);
				HspFemale.AddChild(_item);
				if (driver == _selectedCharacterType)
				{
					startIndexFemale = indexFemale;
					HspMale.gameObject.transform.localScale = new Vector3(1, 0, 1);
					_selectedIsMale = false;
				}
				indexFemale += 1;
			}
		}
	}

	/// <summary>
	/// Called only by name through Invoke in Start.
	/// </summary>
	private void centerPage()
	{
		if (_selectedIsMale)
		{
			_hspMale.centerPage(startIndexMale);
		}
		else
		{
			_hspFemale.centerPage(startIndexFemale);
		}
	}

	/// <summary>
	/// Called with the picked driver type. It also writes LastDriverViewed, so the next time the
	/// menu opens it starts on this driver.
	/// </summary>
	public void instantiateCharacter(eDriver pChar)
	{
		_selectedCharacterType = pChar;
		_selectedCharacter = getCharacter(pChar);

		Configuration.Instance.LastDriverViewed = _selectedCharacterType;

		_selectedCharacter.GetComponent<CarDriver>().setMenuFocus();

		ProductDriver product = MyStore.Instance.FindDriver(_selectedCharacterType);
		if (product == null)
		{
			Debug.Log("driverTicket Null");
		}
		// A stock above zero means the player owns the driver.
		bool buyed = product.stock > 0;
        RefreshButtons(buyed);

        
        // An in-app price shows the store's localized price string for the linked store id.
        // Otherwise the coin quantity is shown.
        if (product.Price.Currency == eCurrency.IapCash)
		{
			_priceCoins.SetActive(false);
			_priceCash.SetActive(true);
			eStoreId id = product.Price.StoreId;
			ProductIAP _product = MyStore.Instance.FindProduct(id);
			_textPriceCash.text = _product.LocalizedPriceString;
		}
		else
		{
			_priceCoins.SetActive(true);
			_priceCash.SetActive(false);
			_textPrice.gameObject.SetActive(true);
			_textPrice.text = product.Price.Quantity.ToString();
		}

        // DriverFemale16 and DriverMale16 unlock after five rewarded videos, counted in
        // PlayerPrefs under a key per driver. While the driver is unowned and the count is below
        // 5, prices are hidden and the video button shows progress, e.g. "2/5". Only _btnBuy is
        // hidden here, not _btnGet.
        _btnBuyVideo.SetActive(false);
        if (_selectedCharacterType == eDriver.DriverFemale16)
        {
            if (!buyed)
            {
                int count = PlayerPrefs.GetInt("DriverFemale16_videos", 0);
                if (count < 5)
                {
                    _priceCoins.SetActive(false);
                    _priceCash.SetActive(false);
                    _textPrice.gameObject.SetActive(false);
                    _btnBuyVideoText.text = count + "/" + 5;
                    _btnBuyVideo.SetActive(true);
                    _btnBuy.SetActive(false);

                }
            }
        }
        else if(_selectedCharacterType == eDriver.DriverMale16)
        {
            if (!buyed)
            {
                int count = PlayerPrefs.GetInt("DriverMale16_videos", 0);
                if (count < 5)
                {
                    _priceCoins.SetActive(false);
                    _priceCash.SetActive(false);
                    _textPrice.gameObject.SetActive(false);
                    _btnBuyVideoText.text = count + "/" + 5;
                    _btnBuyVideo.SetActive(true);
                    _btnBuy.SetActive(false);
                }
            }
        }

    }

	/// <summary>
	/// The models are separate scene objects created with Instantiate, so they are destroyed
	/// explicitly along with this menu.
	/// </summary>
	private void OnDestroy()
	{
		for (int i = 0; i < _characterList.Count; i++)
		{
			Destroy(_characterList[i]);
		}
	}

	private void Update()
	{
		// Escape acts only when this GUI is in front and the tutorial is not running.
		if (Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject) && !_inTutorial)
		{
			goBack();
		}
	}

	/// <summary>
	/// Plays "exit", then waits half the length reported for layer 0's current state, counted down
	/// with deltaTime, before switching GUI.
	/// </summary>
	private IEnumerator animAndChangeGui(string _targetGui)
	{
		_animator.Play("exit");
		float _time = _animator.GetCurrentAnimatorStateInfo(0).length / 2;
		while (_time > 0)
		{
			_time -= Time.deltaTime;
			yield return null;
		}
		GuiManager.Instance.ChangeGui(_targetGui);
	}

	/// <summary>
	/// Moves the background left twice, where goMoto moves it once.
	/// </summary>
	public void goBack()
	{
		UISoundController.Instance.playButtonSound();
		GarageBackground _background = FindObjectOfType<GarageBackground>();
		if (_background)
		{
			_background.moveLeft();
			_background.moveLeft();
		}
		StartCoroutine(iMoveCharacterBack());
		StartCoroutine(animAndChangeGui("UiPlay"));
		NortaVoController.Instance.ButtonPress("goBack");
	}

	public void goMoto()
	{
		UISoundController.Instance.playButtonSound();

		GarageBackground _background = FindObjectOfType<GarageBackground>();
		if (_background)
		{
			_background.moveLeft();
		}
		StartCoroutine(iMoveCharacterBack());
		StartCoroutine(animAndChangeGui("UiMotoSelection"));

		NortaVoController.Instance.ButtonPress("goMoto");
	}

    /// <summary>
    /// Handles only DriverFemale16 and DriverMale16; other types do nothing. Each completed video
    /// adds one to the stored count. At 5 the driver is given, made current and the buttons are
    /// refreshed. The progress text updates every time.
    /// </summary>
    public void ButtonBuyCharacterVideo()
    {
        if (_selectedCharacterType == eDriver.DriverFemale16)
        {
            MyAdAndPayTool.ShowVideo(MyAdAndPayTool.AdShowType.VideoAd07, delegate
            {
                int count = PlayerPrefs.GetInt("DriverFemale16_videos", 0);
                count += 1;
                PlayerPrefs.SetInt("DriverFemale16_videos", count);
                if (count >= 5)
                {
                    ProductDriver product = MyStore.Instance.FindDriver(_selectedCharacterType);
                    MyStore.Instance.GiveDriver(_selectedCharacterType);
                    Configuration.Instance.setDriverType(_selectedCharacterType);

                    _btnBuyVideo.SetActive(false);
                    RefreshButtons(true);

                }
                _btnBuyVideoText.text = count + "/" + 5;
            });
        }
        else if (_selectedCharacterType == eDriver.DriverMale16)
        {
            MyAdAndPayTool.ShowVideo(MyAdAndPayTool.AdShowType.VideoAd07, delegate
            {
                int count = PlayerPrefs.GetInt("DriverMale16_videos", 0);
                count += 1;
                PlayerPrefs.SetInt("DriverMale16_videos", count);
                if (count >= 5)
                {
                    ProductDriver product = MyStore.Instance.FindDriver(_selectedCharacterType);
                    MyStore.Instance.GiveDriver(_selectedCharacterType);
                    Configuration.Instance.setDriverType(_selectedCharacterType);

                    _btnBuyVideo.SetActive(false);
                    RefreshButtons(true);

                }
                _btnBuyVideoText.text = count + "/" + 5;
            });
        }
    }

    /// <summary>
    /// A completed rewarded video grants 1000 coin1 and refreshes the coin label.
    /// </summary>
    public void ClickVideoBtn()
    {
        MyAdAndPayTool.ShowVideo(MyAdAndPayTool.AdShowType.VideoAd01, delegate
         {
             MyStore.Instance.GiveCoins(1000, eCurrency.coin1);
             RefreshTextCoins();
         });
    }

    /// <summary>
    /// Saves the selected driver and the CharacterSelected flag before moving to the mode-selection
    /// GUI named by Configuration.
    /// </summary>
    public void goNext()
	{
		UISoundController.Instance.playButtonSound();
		GarageBackground _background = FindObjectOfType<GarageBackground>();
		if (_background)
		{
			_background.moveRight();
		}
		PlayerPrefs.SetInt("CharacterSelected", 1);
		Configuration.Instance.setDriverType(_selectedCharacterType);
		StartCoroutine(iMoveCharacterBack());
		StartCoroutine(animAndChangeGui(Configuration.Instance.GetUiModeSelectionName()));


		NortaVoController.Instance.ButtonPress("goNext");
	}

	/// <summary>
	/// Asks for confirmation before spending a free-driver credit; the answer goes to
	/// GetDriverConfirm.
	/// </summary>
	public void goGetFreeDriver()
	{
		UISoundController.Instance.playButtonSound();
		UIGenericPopUp popUp = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
		popUp.SetProperties(ePopUpType.Desition, Language.LanguageSettings.GetString("txtUnlock"), Language.LanguageSettings.GetString("txtAreYouSure"), GetDriverConfirm);

		NortaVoController.Instance.ButtonPress("GetFreeDriver" + _selectedCharacterType.ToString());
	}

	/// <summary>
	/// Gives the driver and uses up one credit. RefreshButtons then re-reads the credit count, so
	/// the get/buy choice matches what remains.
	/// </summary>
	private void GetDriverConfirm(bool confirm)
	{
		if (confirm)
		{
			MyStore.Instance.GiveDriver(_selectedCharacterType);
			Configuration.Instance.Bike.SetFreeDrivers(Configuration.Instance.Bike.GetFreeDrivers() - 1);
			RefreshButtons(confirm);
		}
	}

	/// <summary>
	/// Does anything only while the driver is unowned. The in-app path needs a connection and hides
	/// the buy button while the purchase is pending, and buyCallback shows it again on failure. The
	/// coin path asks for confirmation, with the price formatted by "n0" thousands separators.
	/// </summary>
	public void goBuyDriver()
	{
		UISoundController.Instance.playButtonSound();

		ProductDriver product = MyStore.Instance.FindDriver(_selectedCharacterType);
		if (product.stock == 0)
		{
			if (product.Price.Currency == eCurrency.IapCash)
			{
				if (Configuration.Instance.GetInternetConnectionAvailable())
				{
					eStoreId id = product.Price.StoreId;
					_btnBuy.SetActive(false);
					MyStore.Instance.BuyIAPProduct(id, buyCallback);
				}
				else
				{
					UIGenericPopUp popUp = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
					popUp.SetProperties(ePopUpType.Warning, Language.LanguageSettings.GetString("txtNoInternetTitle"), Language.LanguageSettings.GetString("txtConectionLost"), delegate (bool p) { });

				}
			}
			else
			{
				UIGenericPopUp popUp = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
				popUp.SetProperties(ePopUpType.Desition, Language.LanguageSettings.GetString("txtUnlock") + " " + product.description, Language.LanguageSettings.GetString("txtPrice") + " " + product.Price.Quantity.ToString("n0") + "\n" + Language.LanguageSettings.GetString("txtAreYouSure"), goBuyDriverConfirm);
			}
		}

		// The button press is reported even when the driver is already owned.
		NortaVoController.Instance.ButtonPress("BuyDriver" + _selectedCharacterType.ToString());
	}

	/// <summary>
	/// Called with the in-app purchase result. On success it gives the driver, makes it current
	/// and, in the tutorial, adds a popup leading on. It then always adds the success popup and
	/// refreshes.
	/// </summary>
	private void buyCallback(bool p)
	{
		if (p)
		{
			ProductDriver product = MyStore.Instance.FindDriver(_selectedCharacterType);
			MyStore.Instance.GiveDriver(_selectedCharacterType);
			Configuration.Instance.setDriverType(_selectedCharacterType);
			if (_inTutorial)
			{
				if (!Configuration.Instance.OpenFromDynamicLink)
				{
					UIGenericPopUp popUp = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
					popUp.SetProperties(ePopUpType.Notification, Language.LanguageSettings.GetString("txtTutorialTitle"), Language.LanguageSettings.GetString("txtTutorialCanPlay"), goModeSelection);
				}
				else
				{
					UIGenericPopUp popUp = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
					popUp.SetProperties(ePopUpType.Notification, Language.LanguageSettings.GetString("txtTutorialTitle"), Language.LanguageSettings.GetString("txtTutorialCanPlayFacebook"), goLoginFacebook);
				}
			}

			RefreshTextCoins();
			{
				UIGenericPopUp popUp = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
				popUp.SetProperties(ePopUpType.Notification, Language.LanguageSettings.GetString("txtBuySucces"), Language.LanguageSettings.GetString("txtBuyDescription"), null);
			}
			RefreshButtons(p);
		}
		else
		{
			_btnBuy.SetActive(true);
			{
				UIGenericPopUp popUp = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
				popUp.SetProperties(ePopUpType.Warning, Language.LanguageSettings.GetString("txtError"), Language.LanguageSettings.GetString("txtErrorDescription"), null);
			}
		}
	}

	/// <summary>
	/// Spends the driver's listed price and currency through the store; the outcome arrives in
	/// goBuyDriverCallback.
	/// </summary>
	private void goBuyDriverConfirm(bool _confirm)
	{
		if (_confirm)
		{
			ProductDriver product = MyStore.Instance.FindDriver(_selectedCharacterType);
			MyStore.Instance.BuyDriver(_selectedCharacterType, product.Price.Quantity, product.Price.Currency, goBuyDriverCallback);


		}
	}

	/// <summary>
	/// On success outside the tutorial, the coin pool shows the price as a negative amount at the
	/// buy button. On failure, an insufficient-coins popup offers to open the store.
	/// </summary>
	private void goBuyDriverCallback(TransactionVirtual transaction, bool success)
	{
		if (success)
		{
			ProductDriver product = MyStore.Instance.FindDriver(_selectedCharacterType);
			Configuration.Instance.setDriverType(_selectedCharacterType);

			if (!_inTutorial)
			{
				FindObjectOfType<UiCoinPool>().ShowCoins(-MyStore.Instance.FindDriver(_selectedCharacterType).Price.Quantity, _btnBuy.gameObject.transform.position);
			}
			else
			{
				if (!Configuration.Instance.OpenFromDynamicLink)
				{
					UIGenericPopUp popUp = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
					popUp.SetProperties(ePopUpType.Notification, Language.LanguageSettings.GetString("txtTutorialTitle"), Language.LanguageSettings.GetString("txtTutorialCanPlay"), goModeSelection);
				}
				else
				{
					UIGenericPopUp popUp = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
					popUp.SetProperties(ePopUpType.Notification, Language.LanguageSettings.GetString("txtTutorialTitle"), Language.LanguageSettings.GetString("txtTutorialCanPlayFacebook"), goLoginFacebook);
				}
			}
			RefreshTextCoins();
			RefreshButtons(success);
			// Reports the spend with the driver's name and coin price.
			FirebaseManager.Instance.Analytics.SendEvent("spend_virtual_currency", "item_name", _selectedCharacterType.ToString(), "virtual_currency_name", "coin1", "value", product.Price.Quantity);
		}
		else
		{
			UIGenericPopUp popUp = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
			popUp.SetProperties(ePopUpType.Desition, Language.LanguageSettings.GetString("txtInsufficientCoins"), Language.LanguageSettings.GetString("txtNotEnought") + "\n" + Language.LanguageSettings.GetString("txtGoStore"), NotEnoughtCallback);
		}
	}

	private void NotEnoughtCallback(bool p)
	{
		if (p)
		{
			goStore();
		}
	}

	/// <summary>
	/// Owned shows play and moto and hides buy and get. Unowned with free credits shows get.
	/// Unowned with no credits shows buy. For example, buyed false with 2 credits shows only get,
	/// and the label receives 2.
	/// </summary>
	private void RefreshButtons(bool buyed)
	{
		bool isAvaliable = Configuration.Instance.Bike.GetFreeDrivers() > 0;
		_btnPlay.SetActive(buyed);
		_btnMoto.SetActive(buyed);
		_btnBuy.SetActive(!buyed && !isAvaliable);
		_btnGet.SetActive(!buyed && isAvaliable);
		_txtGetDriver.SetAttribute(Configuration.Instance.Bike.GetFreeDrivers());
	}

	/// <summary>
	/// Refreshes the coin text and shows the buttons as for an unowned driver.
	/// </summary>
	public void ShownTutorialCoins()
	{
		RefreshTextCoins();
		RefreshButtons(false);
	}

	public void goDragDriver(bool pValue)
	{
		_canDrag = pValue;
	}

	/// <summary>
	/// The first event after a reset only records the press position. Later events rotate the
	/// selected model about Y by 0.5 degrees per pixel moved; moving 20 px right turns it by -10
	/// degrees.
	/// </summary>
	public void dragDriver(BaseEventData pValue)
	{
		if (_lastPosition == Vector3.zero)
		{
			PointerEventData data = (PointerEventData)pValue;
			_lastPosition = data.pressPosition;
		}
		else
		{
			PointerEventData data = (PointerEventData)pValue;
			float rotValue = _selectedCharacter.transform.eulerAngles.y + ((_lastPosition.x - data.position.x) * 0.5f);
			_selectedCharacter.transform.eulerAngles = new Vector3(_selectedCharacter.transform.eulerAngles.x, rotValue, _selectedCharacter.transform.eulerAngles.z);
			_lastPosition = data.position;
		}
	}

	public void resetRotation()
	{
		_lastPosition = Vector3.zero;
	}

	/// <summary>
	/// Sets LastGui to this menu before switching to the store GUI.
	/// </summary>
	public void goStore()
	{
		UISoundController.Instance.playButtonSound();
		StartCoroutine(iMoveCharacterBack());
		GuiManager.Instance.LastGui = "UiCharacterSelection";
		StartCoroutine(animAndChangeGui("UiStore"));
		GarageBackground _background = FindObjectOfType<GarageBackground>();
		if (_background)
		{
			_background.moveRight();
		}

		NortaVoController.Instance.ButtonPress("goStore");
	}

	public void pressButton(string pString)
	{
		NortaVoController.Instance.ButtonPress(pString);
	}

	public void RefreshTextCoins()
	{
		_textCoins.text = MyStore.Instance.FindCurrency(eCurrency.coin1).stock.ToString("n0");
	}

	public Transform shine;
	public Image shine2;

	/// <summary>
	/// The coroutine waits until Start has cached _animator, so this works even when called before
	/// Start.
	/// </summary>
	public void setInTutorial()
	{
		StartCoroutine(setInTutorialDelay());
	}

	private IEnumerator setInTutorialDelay()
	{
		while (!_animator)
		{
			yield return null;
		}
		_animator.SetTrigger("BuyAnimation");
		_inTutorial = true;
		_btnMoto.SetActive(false);
		_btnBack.SetActive(false);
		_btnStore.SetActive(false);
		RefreshTextCoins();
		_animator.enabled = true;
	}

	/// <summary>
	/// Ends the tutorial, sets the CharacterSelected flag and switches to mode selection.
	/// </summary>
	private void goModeSelection(bool pValue)
	{
		Configuration.Instance.SetTutorialState(MenuTutorial.eTutorialState.finished);
		PlayerPrefs.SetInt("CharacterSelected", 1);
		StartCoroutine(animAndChangeGui(Configuration.Instance.GetUiModeSelectionName()));
	}

	/// <summary>
	/// Empty; popups given this callback trigger nothing here.
	/// </summary>
	private void goLoginFacebook(bool pValue)
	{
	}
}
