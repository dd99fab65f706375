/*
 * Runs the car customization screen. It builds the current car through CustomizationManager and
 * tracks which sub-menu is open. It turns each left click into an action by raycasting from the UI
 * camera and matching the hit object's name, and it eases a camera rig toward a preset view for
 * the part being edited. ChangeMenu is the one place that switches panels, sets the camera-view
 * flag and re-clamps the icon strip through MoveIcons, and SetIcons then fills the strip starting
 * at currentLocation. Picking an element runs Customize, then UpdateCustomization, and UnlockItem
 * charges money for the selection; CarCorrect, refreshed by CheckCorrect, gates most sub-menus and
 * decides whether leaving saves the car or reverts it first.
 */
using UnityEngine;

public class CustomizeMenu : MonoBehaviour {

	/// <summary>
	/// Sub-menus the screen can be in. currentMenuState holds one of them and every switch in the
	/// class keys off it; None has no case of its own and falls to the default branches.
	/// </summary>
	enum Menu {
		None,
		CarMenu,
		DecalMenu,
		RoofAccesoryMenu,
		GlassMenu,
		LicensePlateMenu,
		NeonMenu,
		PaintMenu,
		SelectMenu,
		WheelMenu,
		WheelColorMenu
	}

	/// <summary>
	/// Cached result of CustomizationManager.CheckCorrect. It goes stale whenever the car changes,
	/// so handlers call CheckCorrect before reading it, and most Select buttons are ignored while
	/// it is false.
	/// </summary>
	public bool CarCorrect;
    public GameObject DoneButton;
    /// <summary>
    /// NMM is shown by UnlockItem when the balance is too low. While it is active, Money_No hides
    /// it and Money_Yes reverts the car and loads the shop; PressEscape also closes it.
    /// </summary>
    public GameObject NMM;
    /// <summary>
    /// RGO is a panel whose Rate_Yes, Rate_Later and Rate_Never buttons are only checked while it
    /// is active. PressEscape closes it and clears AskForRating.
    /// </summary>
    public GameObject RGO;

    /// <summary>
    /// Offer panels whose buttons are only checked while the panel is active; the buy buttons call
    /// BuyPack and then hide the panel.
    /// </summary>
    public GameObject SpecialOffer;
    public GameObject LimitedOffer;
        
	/// <summary>
	/// Found by name on the first click and kept, so the scene lookup happens once.
	/// </summary>
	private Camera uiCamera;

	public GameObject CustomCam;

    /// <summary>
    /// Start fills it from the manager. Update writes it back every frame while the plate menu is
    /// open, and its enabled flag follows CustomLicensePlate.
    /// </summary>
    public UIInput LicensePlateInput;

	/// <summary>
	/// Price button that UpdateCustomization shows for an unbought selection, with its child
	/// CostLabel set to the price. ChangeMenu hides it on every switch, and a successful purchase
	/// hides it too.
	/// </summary>
	public GameObject Icon_Unlock;

	/// <summary>
	/// ChangeMenu sets these two to opposite states according to CustomLicensePlate.
	/// </summary>
	public GameObject PlateUnlock;
	public GameObject PlateLock;

	/// <summary>
	/// Paging arrows. They are shown for every menu that pages through items and hidden by the
	/// license plate menu.
	/// </summary>
	public GameObject Icon_Left;
	public GameObject Icon_Right;

    public Texture2D[] car_buttons = new Texture2D[Constants.CARS_AVAILABLE_AMOUNT];
    public Texture2D[] decal_buttons = new Texture2D[Constants.DECAL_AVAILABLE_AMOUNT];
    public Texture2D[] roofAccessory_buttons = new Texture2D[Constants.ROOF_ACCESORY_AMOUNT];
    public Texture2D[] glass_buttons = new Texture2D[Constants.GLASS_AVAILABLE_AMOUNT];
    public Texture2D[] neon_buttons = new Texture2D[Constants.NEON_AVAILABLE_AMOUNT];
    public Texture2D[] paint_buttons = new Texture2D[Constants.PAINT_AVAILABLE_AMOUNT];
    public Texture2D[] wheel_buttons = new Texture2D[Constants.WHEELS_AVAILABLE_AMOUNT];

	/// <summary>
	/// Fixed row of slot objects, each needing children named Icon (with a UITexture) and Locked.
	/// Slot i shows element currentLocation + i, and clicks are matched by the slot object's name.
	/// </summary>
	public GameObject[] icons;
	/// <summary>
	/// Index of the element in the first slot. It is shared by all menus and is only clamped, never
	/// reset, when the menu changes. In the Car, Decal and Roof menus, where slots are hidden, it
	/// is the selected element itself.
	/// </summary>
	private int currentLocation = 0;
	
	/// <summary>
	/// Child named Main Camera under CustomCam; its local z is eased toward the w component of the
	/// target view.
	/// </summary>
	private GameObject CamChild;
	/// <summary>
	/// Fraction of the remaining gap covered each frame. At 0.05, a rotation 20 degrees off moves 1
	/// degree this frame and 0.95 the next, so the ease speed depends on frame rate.
	/// </summary>
	float CamSpeed = 0.05f;
	
	/// <summary>
	/// Camera-view flags: ChangeMenu sets one and Update clears it once the rig is close enough.
	/// EditCar starts true so the rig eases to the car view on load.
	/// </summary>
	bool EditCar = true;
	bool EditWheels = false;
	bool EditPaint = false;
	bool EditGlass = false;
	bool EditLicensePlate = false;
	
	/// <summary>
	/// Target views: x, y and z are local Euler angles for CustomCam, and w is the local z of the
	/// child camera.
	/// </summary>
	Vector4 PosEditWheels = new Vector4(56f,192f,7f,-4f);
	Vector4 PosEditPaint = new Vector4(68f,169f,352f,-6f);
	Vector4 PosEditLicensePlate = new Vector4(7,68,-33,-5f);
	Vector4 PosEditGlass = new Vector4(66f,221f,26f,-4f);
	Vector4 PosEditCar = new Vector4(61f,219f,25f,-6f);

	public GameObject PaintMenu;
	public GameObject WheelMenu;
	public GameObject NeonMenu;
	public GameObject CarMenu;
	public GameObject LicensePlateMenu;
	public GameObject GlassMenu;
	public GameObject SelectMenu;

	public GameObject IconHolder;

	private Menu currentMenuState;

	public AudioClip EditSound;
	public AudioClip PaintSound;
	/// <summary>
	/// Created or fetched through GetOrMakeSound in Start.
	/// </summary>
	[HideInInspector]public AudioSource EditSoundSource;
	[HideInInspector]public AudioSource PaintSoundSource;

	UILabel moneyLabel;

	/// <summary>
	/// The car is built before SetStartMenu because ChangeMenu calls MoveIcons, which reads the
	/// part counts of CurrentCar.
	/// </summary>
	void Start () {
		EditSoundSource = AudioManager.Instance.GetOrMakeSound(this.EditSound, AudioManager.TypeOfSound.SoundEffect);
		PaintSoundSource = AudioManager.Instance.GetOrMakeSound(this.PaintSound, AudioManager.TypeOfSound.SoundEffect);
        LicensePlateInput.value = CustomizationManager.Instance.LicensePlateText;
        SaveScore.Instance.SetPopUp(SaveScore.PopUpState.NoPopUp);

		SetCar ();
		SetStartMenu ();

		GameObject moneyLabelObj = UtilityFunctions.ForceGameObject ("MoneyLabel");
		// Kept so UnlockItem can show the new balance after a purchase.
		moneyLabel= UtilityFunctions.ForceComponent<UILabel> (moneyLabelObj);
		moneyLabel.text = SaveScore.Instance.Money.ToString ();
	}

	/// <summary>
	/// Called by UpdateCustomization after SelectedCar changes, so the model is rebuilt for the new
	/// car.
	/// </summary>
	public void ChangeCar() {
		SetCar ();
	}

	/// <summary>
	/// Hides the price button, rebuilds the model from the manager's current selection and
	/// refreshes CarCorrect. It is used after a car switch and after BackToOriginal.
	/// </summary>
	public void SetCar() {
		Icon_Unlock.SetActive (false);
        SearchCarParts();
		CheckCorrect ();
	}
    
	public void SearchCarParts() {
		// The old instance is destroyed before a new one is made, so only one car model exists in
		// the scene.
		CustomizationManager.Instance.DestroyCar ();
		GameObject car = CustomizationManager.Instance.InstantiateCar ();
		car.transform.position = new Vector3 (0, 0, 0);
		car.SetActive(true);
		// Only while the plate panel is open does the input need to follow the rebuilt car's
		// CustomLicensePlate flag.
		if (LicensePlateMenu.activeSelf) {
			if (CustomizationManager.Instance.CustomLicensePlate) {
				PlateUnlock.SetActive (false);
				LicensePlateInput.enabled = true;
			} else {
				LicensePlateInput.enabled = false;
			}
		}
	}

	/// <summary>
	/// Opens the sub-menu another scene requested through nextCustomizationMenu. None, and any type
	/// without a case here such as LicensePlate or Wheels_Color, falls back to SelectMenu; this
	/// path skips the CarCorrect checks that the click handlers apply.
	/// </summary>
	void SetStartMenu() {
		switch (CustomizationManager.Instance.nextCustomizationMenu) {
		case CustomizationManager.TypeOfCustomization.Car:
			ChangeMenu(Menu.CarMenu);
			break;
		case CustomizationManager.TypeOfCustomization.Decal:
			ChangeMenu(Menu.DecalMenu);
			break;
		case CustomizationManager.TypeOfCustomization.Glass:
			ChangeMenu(Menu.GlassMenu);
			break;
		case CustomizationManager.TypeOfCustomization.Neon:
			ChangeMenu(Menu.NeonMenu);
			break;
		case CustomizationManager.TypeOfCustomization.Paint:
			ChangeMenu(Menu.PaintMenu);
			break;
		case CustomizationManager.TypeOfCustomization.RoofAccesory:
			ChangeMenu(Menu.RoofAccesoryMenu);
			break;
		case CustomizationManager.TypeOfCustomization.Wheels:
			ChangeMenu(Menu.WheelMenu);
			break;
		default:
			ChangeMenu(Menu.SelectMenu);
			break;
		}
		// The request is consumed here, so a later load of this scene opens SelectMenu unless it
		// is set again.
		CustomizationManager.Instance.nextCustomizationMenu = CustomizationManager.TypeOfCustomization.None;
	}

	/// <summary>
	/// Each frame runs in this order: the Escape key, at most one raycast on a left click
	/// dispatched by hit name, the plate text sync, and then camera easing.
	/// </summary>
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			this.PressEscape();
		}
			
        if(Input.GetMouseButtonDown(0))
		{
			if (uiCamera == null) {
				uiCamera = GameObject.Find("UICamera").camera;
			}
			RaycastHit hit;
			Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
			// The name checks below are separate ifs, not else-ifs, so every later check,
			// including the slot loop and panel buttons, still runs against the same hit.
			if (Physics.Raycast(ray, out hit)) {
                // Both outcomes save and load the shop. An incorrect car is first reverted with
                // BackToOriginal so the state that gets saved has no unbought items.
                if (hit.transform.name == "Shop_btn")
                {
                    CheckCorrect();
                    if (CarCorrect)
                    {
                        SaveScore.Instance.NextScene = Constants.SHOP_SCENE_NUMBER;
                        CustomizationManager.Instance.SaveCar();
                        LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
                    }
                    else
                    {

                        CustomizationManager.Instance.BackToOriginal();
                        CustomizationManager.Instance.SaveCar();
                        SaveScore.Instance.NextScene = Constants.SHOP_SCENE_NUMBER;
                        LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
                    }
                }
                if (hit.transform.name == "more_btn")
                {
                    AudioManager.Instance.PlayClickSound();
                    SaveScore.Instance.more_games_fun();
                }
                // Same revert-if-incorrect then save sequence as the shop button, but it loads
                // level selection.
                if (hit.transform.name == "SelectPlay") {
                    AudioManager.Instance.PlayClickSound();
					CheckCorrect();
					if(!CarCorrect) {
						CustomizationManager.Instance.BackToOriginal();
					}
					SaveScore.Instance.NextScene = Constants.LEVEL_SELECTION_SCENE_NUMBER;
					CustomizationManager.Instance.SaveCar();
					LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
				}

				if (hit.transform.name == "BackButton") {
                    this.PressEscape ();
				}
				
				// An incorrect car is reverted and rebuilt by SetCar before returning to
				// SelectMenu, so leaving a sub-menu does not keep an unbought part on the model.
				if (hit.transform.name == "DoneButton") {
                    AudioManager.Instance.PlayClickSound();
					CheckCorrect();
					if(!CarCorrect) {
						CustomizationManager.Instance.BackToOriginal();
						SetCar();
					}
					ChangeMenu(Menu.SelectMenu);
				}
				
				// Buys the item currently selected in the open menu, with the menu choosing the
				// cost type. The plate has its own button below, and the select and plate menus
				// buy nothing here.
				if (hit.transform.name == "Icon_Unlock") {
					if(currentMenuState == Menu.PaintMenu) {
						UnlockItem(CustomizationManager.TypeOfCustomization.Paint);
					} else if(currentMenuState == Menu.DecalMenu) {
						UnlockItem(CustomizationManager.TypeOfCustomization.Decal);
					} else if(currentMenuState == Menu.RoofAccesoryMenu) {
						UnlockItem(CustomizationManager.TypeOfCustomization.RoofAccesory);
					} else if(currentMenuState == Menu.CarMenu) {
						UnlockItem(CustomizationManager.TypeOfCustomization.Car);
					} else if(currentMenuState == Menu.WheelMenu) {
						UnlockItem(CustomizationManager.TypeOfCustomization.Wheels);
					} else if(currentMenuState == Menu.WheelColorMenu) {
						UnlockItem(CustomizationManager.TypeOfCustomization.Wheels_Color);
					} else if(currentMenuState == Menu.GlassMenu) {
						UnlockItem(CustomizationManager.TypeOfCustomization.Glass);
					} else if(currentMenuState == Menu.NeonMenu) {
						UnlockItem(CustomizationManager.TypeOfCustomization.Neon);
					}
				}

				// Plate purchase is only offered once the car itself is valid.
				if (hit.transform.name == "LicensePlateUnlock" && CarCorrect == true) {
					UnlockItem(CustomizationManager.TypeOfCustomization.LicensePlate);
				}

				// The car and roof menus open even while CarCorrect is false; every other menu
				// button below needs it.
				if (hit.transform.name == "SelectCarMenu") {
					AudioManager.Instance.PlayClickSound();
					ChangeMenu(Menu.CarMenu);
				}

				if (hit.transform.name == "SelectRoofMenu") {
					AudioManager.Instance.PlayClickSound();
					ChangeMenu(Menu.RoofAccesoryMenu);
				}

				if (hit.transform.name == "SelectLicensePlateMenu" && CarCorrect == true) {
					AudioManager.Instance.PlayClickSound();
					ChangeMenu(Menu.LicensePlateMenu);
				}
				
				if (hit.transform.name == "SelectGlassMenu" && CarCorrect == true) {
					AudioManager.Instance.PlayClickSound();
					ChangeMenu(Menu.GlassMenu);
				}
				
				if (hit.transform.name == "SelectPaintMenu" && CarCorrect == true) {
					AudioManager.Instance.PlayClickSound();
					ChangeMenu(Menu.PaintMenu);
				}
				
				if (hit.transform.name == "SelectWheelMenu" && CarCorrect == true) {
					AudioManager.Instance.PlayClickSound();
					ChangeMenu(Menu.WheelMenu);
				}

				if (hit.transform.name == "SelectDecalsMenu" && CarCorrect == true) {
					AudioManager.Instance.PlayClickSound();
					ChangeMenu(Menu.DecalMenu);
				}

				// SelectedBody_1, SelectWheelB, SelectWheelColorB, SelectGlassB and SelectNeonB
				// are further buttons with the same CarCorrect gate.
				if (hit.transform.name == "SelectedBody_1" && CarCorrect == true) {
					AudioManager.Instance.PlayClickSound();
					ChangeMenu(Menu.PaintMenu);
				}
				
				if (hit.transform.name == "SelectWheelB" && CarCorrect == true) {
					AudioManager.Instance.PlayClickSound();
					ChangeMenu(Menu.WheelMenu);
				}

				if (hit.transform.name == "SelectWheelColorB" && CarCorrect == true) {
					AudioManager.Instance.PlayClickSound();
					ChangeMenu(Menu.WheelColorMenu);
				}
				
				if (hit.transform.name == "SelectGlassB" && CarCorrect == true) {
					AudioManager.Instance.PlayClickSound();
					ChangeMenu(Menu.GlassMenu);
				}
				
				if (hit.transform.name == "SelectNeonB" && CarCorrect == true) {
					AudioManager.Instance.PlayClickSound();
					ChangeMenu(Menu.NeonMenu);
				}

				// Arrows only page in menus that list elements. In the Car, Roof and Decal menus
				// no slots are shown, so paging also selects the element at the new
				// currentLocation at once. With 4 cars and currentLocation 3, Right clamps back to
				// 3 and simply reselects car 3.
				if(currentMenuState == Menu.CarMenu || currentMenuState == Menu.DecalMenu || currentMenuState == Menu.RoofAccesoryMenu || currentMenuState == Menu.GlassMenu ||
					currentMenuState == Menu.NeonMenu || currentMenuState == Menu.PaintMenu || 
					currentMenuState == Menu.WheelColorMenu || currentMenuState == Menu.WheelMenu) {
					if(hit.transform.name == "Icon_Left") {
                        AudioManager.Instance.PlayClickSound();
						MoveIcons(-1);
						if(currentMenuState == Menu.CarMenu || currentMenuState == Menu.RoofAccesoryMenu || currentMenuState == Menu.DecalMenu) {
							Customize(currentLocation);
						}
					}

					if(hit.transform.name == "Icon_Right") {
                        AudioManager.Instance.PlayClickSound();
						MoveIcons(1);
						if(currentMenuState == Menu.CarMenu || currentMenuState == Menu.RoofAccesoryMenu || currentMenuState == Menu.DecalMenu) {
							Customize(currentLocation);
						}
					}
				}
				
				// Maps a clicked slot to its element: with currentLocation 3, a click on the slot
				// at position 2 gives Customize(5).
				int index = currentLocation;
				foreach(GameObject icon in icons) {
					if(icon.name == hit.transform.name) {
						Customize(index);
					} 
					index++;
				}

				// Special offer
				if(SpecialOffer.activeSelf)
				{
					if (hit.transform.name == "OfferBG") 
					{
						UnibillManager.Instance.BuyPack(8);
						SpecialOffer.SetActive(false);
					}	
					if (hit.transform.name == "OfferQuit") 
					{
						SpecialOffer.SetActive(false);
					}
				}

				// Limited offer
				if(LimitedOffer.activeSelf)
				{
					// Besides buying, this stores 0 under the saletime key in PlayerPrefs before
					// hiding the panel.
					if (hit.transform.name == "LimitedBG") 
					{
						UnibillManager.Instance.BuyPack(8);
						PlayerPrefs.SetInt("saletime",0);
						LimitedOffer.SetActive(false);
					}	
					if (hit.transform.name == "LimitedQuit") 
					{
						LimitedOffer.SetActive(false);
					}
				}

                // The rating buttons only act while AskForRating is set. Yes and Never clear it,
                // while Later keeps it true and only hides the panel.
                if (RGO.activeSelf)
                {
                    if (hit.transform.name == "Rate_Yes")
                    {
                        AudioManager.Instance.PlayClickSound();
                        if (SaveScore.Instance.AskForRating)
                        {
                            SaveScore.Instance.AskForRating = false;
                            Application.OpenURL("market://details?id=com.example.ambulanceparking3d2");
                            RGO.SetActive(false);
                        }
                    }
                    if (hit.transform.name == "Rate_Later")
                    {
                        AudioManager.Instance.PlayClickSound();
                        if (SaveScore.Instance.AskForRating)
                        {
                            SaveScore.Instance.AskForRating = true;
                            RGO.SetActive(false);
                        }
                    }
                    if (hit.transform.name == "Rate_Never")
                    {
                        AudioManager.Instance.PlayClickSound();
                        if (SaveScore.Instance.AskForRating)
                        {
                            SaveScore.Instance.AskForRating = false;
                            RGO.SetActive(false);
                        }
                    }
                 }

                if (NMM.activeSelf)
                {
                    if (hit.transform.name == "Money_No")
                    {
                        AudioManager.Instance.PlayClickSound();
                        NMM.SetActive(false);
                    }
                    // Discards the unbought selection with BackToOriginal and goes to the shop
                    // without calling SaveCar.
                    if (hit.transform.name == "Money_Yes")
                    {
                        AudioManager.Instance.PlayClickSound();
                        CustomizationManager.Instance.BackToOriginal();
                        SaveScore.Instance.NextScene = Constants.SHOP_SCENE_NUMBER;
                        LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
                    }
                }
			}
		}
		
        // Written every frame so the manager always holds the typed text, including when
        // UpdateCustomization copies it across a car change.
        if (LicensePlateMenu.activeSelf)
        {
            CustomizationManager.Instance.SetLicensePlateText(LicensePlateInput.value);
        }

		// Camera easing blocks. Each one clears the other flags first, so when more than one is
		// set the earliest block in this order (car, paint, wheels, glass, plate) wins. LerpAngle
		// eases each angle the short way round 360 degrees; for the paint view, y goes from 219
		// toward 169 as 216.5 on the first frame.
		if(EditCar) {
			// The child is looked up by name on every frame that a view is easing.
			CamChild = CustomCam.transform.Find("Main Camera").gameObject;
			EditWheels = false;
			EditPaint = false;
			EditLicensePlate = false;
			EditGlass = false;
			
			CustomCam.transform.localEulerAngles = new Vector3(Mathf.LerpAngle(CustomCam.transform.localEulerAngles.x, PosEditCar.x, CamSpeed),
			                                                  Mathf.LerpAngle(CustomCam.transform.localEulerAngles.y, PosEditCar.y, CamSpeed),
			                                                  Mathf.LerpAngle(CustomCam.transform.localEulerAngles.z, PosEditCar.z, CamSpeed));
			
			CamChild.transform.localPosition = new Vector3(0,0,Mathf.Lerp(CamChild.transform.localPosition.z,PosEditCar.w,CamSpeed));
			
			// The flag stays set until RoughlyEqualRotations reports the rig within the tolerance
			// of 10 passed here. The rig then holds where it is.
			if(UtilityFunctions.RoughlyEqualRotations(CustomCam.transform.localEulerAngles,PosEditCar,10f,true)) {
				EditCar = false;
			}
		}	
		
		if(EditPaint) {
			CamChild = CustomCam.transform.Find("Main Camera").gameObject;
			EditWheels = false;
			EditLicensePlate = false;
			EditGlass = false;
			EditCar = false;
			
			CustomCam.transform.localEulerAngles = new Vector3(Mathf.LerpAngle(CustomCam.transform.localEulerAngles.x, PosEditPaint.x, CamSpeed),
			                                                  Mathf.LerpAngle(CustomCam.transform.localEulerAngles.y, PosEditPaint.y, CamSpeed),
			                                                  Mathf.LerpAngle(CustomCam.transform.localEulerAngles.z, PosEditPaint.z, CamSpeed));
			
			CamChild.transform.localPosition = new Vector3(0,0,Mathf.Lerp(CamChild.transform.localPosition.z,PosEditPaint.w,CamSpeed));
			
			if(UtilityFunctions.RoughlyEqualRotations(CustomCam.transform.localEulerAngles,PosEditPaint,10f,true)) {
				EditPaint = false;
			}
		}	
		
		if(EditWheels) {
			CamChild = CustomCam.transform.Find("Main Camera").gameObject;
			EditPaint = false;
			EditLicensePlate = false;
			EditGlass = false;
			EditCar = false;
			
			CustomCam.transform.localEulerAngles = new Vector3(Mathf.LerpAngle(CustomCam.transform.localEulerAngles.x, PosEditWheels.x, CamSpeed),
			                                                  Mathf.LerpAngle(CustomCam.transform.localEulerAngles.y, PosEditWheels.y, CamSpeed),
			                                                  Mathf.LerpAngle(CustomCam.transform.localEulerAngles.z, PosEditWheels.z, CamSpeed));
			
			CamChild.transform.localPosition = new Vector3(0,0,Mathf.Lerp(CamChild.transform.localPosition.z,PosEditWheels.w,CamSpeed));
			
			if(UtilityFunctions.RoughlyEqualRotations(CustomCam.transform.localEulerAngles,PosEditWheels,10f,true)) {
				EditWheels = false;
			}
		}
		
		if(EditGlass) {
			CamChild = CustomCam.transform.Find("Main Camera").gameObject;
			EditWheels = false;
			EditPaint = false;
			EditLicensePlate = false;
			EditCar = false;
			
			CustomCam.transform.localEulerAngles = new Vector3(Mathf.LerpAngle(CustomCam.transform.localEulerAngles.x, PosEditGlass.x, CamSpeed),
			                                                  Mathf.LerpAngle(CustomCam.transform.localEulerAngles.y, PosEditGlass.y, CamSpeed),
			                                                  Mathf.LerpAngle(CustomCam.transform.localEulerAngles.z, PosEditGlass.z, CamSpeed));
			
			CamChild.transform.localPosition = new Vector3(0,0,Mathf.Lerp(CamChild.transform.localPosition.z,PosEditGlass.w,CamSpeed));
			
			if(UtilityFunctions.RoughlyEqualRotations(CustomCam.transform.localEulerAngles,PosEditGlass,10f,true)) {
				EditGlass = false;
			}
		}
		
		if(EditLicensePlate) {
			CamChild = CustomCam.transform.Find("Main Camera").gameObject;
			EditWheels = false;
			EditPaint = false;
			EditGlass = false;
			EditCar = false;
			
			CustomCam.transform.localEulerAngles = new Vector3(Mathf.LerpAngle(CustomCam.transform.localEulerAngles.x, PosEditLicensePlate.x, CamSpeed),
			                                                  Mathf.LerpAngle(CustomCam.transform.localEulerAngles.y, PosEditLicensePlate.y, CamSpeed),
			                                                  Mathf.LerpAngle(CustomCam.transform.localEulerAngles.z, PosEditLicensePlate.z, CamSpeed));
			
			CamChild.transform.localPosition = new Vector3(0,0,Mathf.Lerp(CamChild.transform.localPosition.z,PosEditLicensePlate.w,CamSpeed));
			
			// The plate view passes a tighter tolerance of 5, so it eases closer before stopping.
			if(UtilityFunctions.RoughlyEqualRotations(CustomCam.transform.localEulerAngles,PosEditLicensePlate,5f,true)) {
				EditLicensePlate = false;
			}
		}
	}   

	/// <summary>
	/// Plays the edit or paint clip chosen by the menu and then applies the selection. In the
	/// select and plate menus no sound plays, and UpdateCustomization does nothing because its
	/// length stays 0.
	/// </summary>
	private void Customize(int id) {
		switch(currentMenuState) {
		case Menu.CarMenu:
			AudioManager.Instance.PlaySound(this.EditSound,AudioManager.TypeOfSound.SoundEffect,AudioManager.SoundBehavior.Interrupt_Same_Sound);
			break;
		case Menu.DecalMenu:
			AudioManager.Instance.PlaySound(this.PaintSound,AudioManager.TypeOfSound.SoundEffect,AudioManager.SoundBehavior.Interrupt_Same_Sound);
			break;
		case Menu.RoofAccesoryMenu:
			AudioManager.Instance.PlaySound(this.EditSound,AudioManager.TypeOfSound.SoundEffect,AudioManager.SoundBehavior.Interrupt_Same_Sound);
			break;
		case Menu.NeonMenu:
			AudioManager.Instance.PlaySound(this.EditSound,AudioManager.TypeOfSound.SoundEffect,AudioManager.SoundBehavior.Interrupt_Same_Sound);
			break;
		case Menu.GlassMenu:
			AudioManager.Instance.PlaySound(this.EditSound,AudioManager.TypeOfSound.SoundEffect,AudioManager.SoundBehavior.Interrupt_Same_Sound);
			break;
		case Menu.PaintMenu:
			AudioManager.Instance.PlaySound(this.PaintSound,AudioManager.TypeOfSound.SoundEffect,AudioManager.SoundBehavior.Interrupt_Same_Sound);
			break;
		case Menu.WheelMenu:
			AudioManager.Instance.PlaySound(this.EditSound,AudioManager.TypeOfSound.SoundEffect,AudioManager.SoundBehavior.Interrupt_Same_Sound);
			break;
		case Menu.WheelColorMenu:
			AudioManager.Instance.PlaySound(this.PaintSound,AudioManager.TypeOfSound.SoundEffect,AudioManager.SoundBehavior.Interrupt_Same_Sound);
			break;
		}	
		UpdateCustomization (id);
	}

	/// <summary>
	/// Works in priority order: the rating panel, then the money panel, then navigation. Closing
	/// the rating panel this way also clears AskForRating.
	/// </summary>
	private void PressEscape() {
        AudioManager.Instance.PlayClickSound();
		CheckCorrect();
        if (RGO.activeSelf)
        {
            RGO.SetActive(false);
            SaveScore.Instance.AskForRating = false;
        }
        else if (NMM.activeSelf)
        {
            NMM.SetActive(false);
        }
        else if (CarCorrect)
        {
			CustomizationManager.Instance.SaveCar();
			if(SelectMenu.activeSelf) {
				SaveScore.Instance.NextScene = Constants.MENU_SCREEN_SCENE_NUMBER;
				LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
			} else {
				ChangeMenu(Menu.SelectMenu);		
			}
		} else {
			CustomizationManager.Instance.BackToOriginal();
			SetCar();
			ChangeMenu(Menu.SelectMenu);
		}
	}

	/// <summary>
	/// The state is stored first because MoveIcons and SetIcons read currentMenuState. Each case
	/// sets every panel explicitly, so the result does not depend on the previous menu. The Decal
	/// and Roof menus reuse the PaintMenu panel, Glass and Neon both show the Glass and Neon panels
	/// with the glass view, and WheelColor reuses the WheelMenu panel.
	/// </summary>
	private void ChangeMenu(Menu newMenuState) {
		currentMenuState = newMenuState;
		// Hidden until UpdateCustomization decides whether the new menu's selection needs a price.
		UtilityFunctions.ChangeActiveState(Icon_Unlock,false);
		switch (currentMenuState) {
		case Menu.CarMenu:
			UtilityFunctions.ChangeActiveState(CarMenu,true);
			UtilityFunctions.ChangeActiveState(DoneButton,true);
			UtilityFunctions.ChangeActiveState(IconHolder,true);
			
			UtilityFunctions.ChangeActiveState(GlassMenu,false);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu,false);
			UtilityFunctions.ChangeActiveState(NeonMenu,false);
			UtilityFunctions.ChangeActiveState(PaintMenu,false);
			UtilityFunctions.ChangeActiveState(SelectMenu,false);
			UtilityFunctions.ChangeActiveState(WheelMenu,false);
			
			EditCar = true;

			// MoveIcons(0) does not page. It clamps currentLocation to the new menu's element
			// count and redraws the slots; leaving Paint at 7 for a Car menu with 4 cars clamps it
			// to 3.
			MoveIcons(0);
			UtilityFunctions.ChangeActiveState(Icon_Left,true);
			UtilityFunctions.ChangeActiveState(Icon_Right,true);
			break;
		case Menu.DecalMenu:
			UtilityFunctions.ChangeActiveState(CarMenu,false);
			UtilityFunctions.ChangeActiveState(DoneButton,true);
			UtilityFunctions.ChangeActiveState(IconHolder,true);

			UtilityFunctions.ChangeActiveState(GlassMenu,false);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu,false);
			UtilityFunctions.ChangeActiveState(NeonMenu,false);
			UtilityFunctions.ChangeActiveState(PaintMenu,true);
			UtilityFunctions.ChangeActiveState(SelectMenu,false);
			UtilityFunctions.ChangeActiveState(WheelMenu,false);
			
			MoveIcons(0);
			UtilityFunctions.ChangeActiveState(Icon_Left,true);
			UtilityFunctions.ChangeActiveState(Icon_Right,true);
			break;
		case Menu.RoofAccesoryMenu:
			UtilityFunctions.ChangeActiveState(CarMenu,false);
			UtilityFunctions.ChangeActiveState(DoneButton,true);
			UtilityFunctions.ChangeActiveState(IconHolder,true);

			UtilityFunctions.ChangeActiveState(GlassMenu,false);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu,false);
			UtilityFunctions.ChangeActiveState(NeonMenu,false);
			UtilityFunctions.ChangeActiveState(PaintMenu,true);
			UtilityFunctions.ChangeActiveState(SelectMenu,false);
			UtilityFunctions.ChangeActiveState(WheelMenu,false);
			
			MoveIcons(0);
			UtilityFunctions.ChangeActiveState(Icon_Left,true);
			UtilityFunctions.ChangeActiveState(Icon_Right,true);
			break;
		case Menu.GlassMenu:
			UtilityFunctions.ChangeActiveState(CarMenu,false);
			UtilityFunctions.ChangeActiveState(DoneButton,true);
			UtilityFunctions.ChangeActiveState(IconHolder,true);
			
			UtilityFunctions.ChangeActiveState(GlassMenu,true);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu,false);
			UtilityFunctions.ChangeActiveState(NeonMenu,true);
			UtilityFunctions.ChangeActiveState(PaintMenu,false);
			UtilityFunctions.ChangeActiveState(SelectMenu,false);
			UtilityFunctions.ChangeActiveState(WheelMenu,false);
			
			EditGlass = true;
			MoveIcons(0);
			UtilityFunctions.ChangeActiveState(Icon_Left,true);
			UtilityFunctions.ChangeActiveState(Icon_Right,true);
			break;
		case Menu.LicensePlateMenu:
			UtilityFunctions.ChangeActiveState(CarMenu,false);
			UtilityFunctions.ChangeActiveState(DoneButton,true);
			UtilityFunctions.ChangeActiveState(IconHolder,false);
			
			UtilityFunctions.ChangeActiveState(GlassMenu,false);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu,true);
			UtilityFunctions.ChangeActiveState(NeonMenu,false);
			UtilityFunctions.ChangeActiveState(PaintMenu,false);
			UtilityFunctions.ChangeActiveState(SelectMenu,false);
			UtilityFunctions.ChangeActiveState(WheelMenu,false);
			
			// The plate has no element strip, so the holder and arrows are hidden and only the
			// lock state and input are set.
			EditLicensePlate = true;
			
			if(CustomizationManager.Instance.CustomLicensePlate) {
				UtilityFunctions.ChangeActiveState(PlateUnlock,true);
				UtilityFunctions.ChangeActiveState(PlateLock,false);
				LicensePlateInput.enabled = true;
			} else {
				UtilityFunctions.ChangeActiveState(PlateUnlock,false);
				UtilityFunctions.ChangeActiveState(PlateLock,true);
				LicensePlateInput.enabled = false;
			}
			UtilityFunctions.ChangeActiveState(Icon_Left,false);
			UtilityFunctions.ChangeActiveState(Icon_Right,false);
			break;
		case Menu.NeonMenu:
			UtilityFunctions.ChangeActiveState(CarMenu,false);
			UtilityFunctions.ChangeActiveState(DoneButton,true);
			UtilityFunctions.ChangeActiveState(IconHolder,true);
			
			UtilityFunctions.ChangeActiveState(GlassMenu,true);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu,false);
			UtilityFunctions.ChangeActiveState(NeonMenu,true);
			UtilityFunctions.ChangeActiveState(PaintMenu,false);
			UtilityFunctions.ChangeActiveState(SelectMenu,false);
			UtilityFunctions.ChangeActiveState(WheelMenu,false);
			
			EditGlass = true;
			MoveIcons(0);
			UtilityFunctions.ChangeActiveState(Icon_Left,true);
			UtilityFunctions.ChangeActiveState(Icon_Right,true);
			break;
		case Menu.PaintMenu:
			UtilityFunctions.ChangeActiveState(CarMenu,false);
			UtilityFunctions.ChangeActiveState(DoneButton,true);
			UtilityFunctions.ChangeActiveState(IconHolder,true);
			
			UtilityFunctions.ChangeActiveState(GlassMenu,false);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu,false);
			UtilityFunctions.ChangeActiveState(NeonMenu,false);
			UtilityFunctions.ChangeActiveState(PaintMenu,true);
			UtilityFunctions.ChangeActiveState(SelectMenu,false);
			UtilityFunctions.ChangeActiveState(WheelMenu,false);

			UtilityFunctions.ChangeActiveState(Icon_Left,true);
			UtilityFunctions.ChangeActiveState(Icon_Right,true);
			
			EditPaint = true;
			MoveIcons(0);
			break;
		// Hides the strip holder and the done button and eases back to the car view. It leaves the
		// arrows and slots as they were.
		case Menu.SelectMenu:
			UtilityFunctions.ChangeActiveState(CarMenu,false);
			UtilityFunctions.ChangeActiveState(DoneButton,false);
			UtilityFunctions.ChangeActiveState(IconHolder,false);
			
			UtilityFunctions.ChangeActiveState(GlassMenu,false);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu,false);
			UtilityFunctions.ChangeActiveState(NeonMenu,false);
			UtilityFunctions.ChangeActiveState(PaintMenu,false);
			UtilityFunctions.ChangeActiveState(SelectMenu,true);
			UtilityFunctions.ChangeActiveState(WheelMenu,false);
			
			EditCar = true;
			break;
		case Menu.WheelColorMenu:
			UtilityFunctions.ChangeActiveState(CarMenu,false);
			UtilityFunctions.ChangeActiveState(DoneButton,true);
			UtilityFunctions.ChangeActiveState(IconHolder,true);
			
			UtilityFunctions.ChangeActiveState(GlassMenu,false);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu,false);
			UtilityFunctions.ChangeActiveState(NeonMenu,false);
			UtilityFunctions.ChangeActiveState(PaintMenu,false);
			UtilityFunctions.ChangeActiveState(SelectMenu,false);
			UtilityFunctions.ChangeActiveState(WheelMenu,true);
			
			EditWheels = true;
			MoveIcons(0);
			UtilityFunctions.ChangeActiveState(Icon_Left,true);
			UtilityFunctions.ChangeActiveState(Icon_Right,true);
			break;
		case Menu.WheelMenu:
			UtilityFunctions.ChangeActiveState(CarMenu,false);
			UtilityFunctions.ChangeActiveState(DoneButton,true);
			UtilityFunctions.ChangeActiveState(IconHolder,true);
			
			UtilityFunctions.ChangeActiveState(GlassMenu,false);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu,false);
			UtilityFunctions.ChangeActiveState(NeonMenu,false);
			UtilityFunctions.ChangeActiveState(PaintMenu,false);
			UtilityFunctions.ChangeActiveState(SelectMenu,false);
			UtilityFunctions.ChangeActiveState(WheelMenu,true);
			
			EditWheels = true;
			MoveIcons(0);
			UtilityFunctions.ChangeActiveState(Icon_Left,true);
			UtilityFunctions.ChangeActiveState(Icon_Right,true);
			break;
		// None hides every panel and sets no camera view.
		default:
			UtilityFunctions.ChangeActiveState(CarMenu,false);
			UtilityFunctions.ChangeActiveState(DoneButton,false);
			UtilityFunctions.ChangeActiveState(IconHolder,false);
			
			UtilityFunctions.ChangeActiveState(GlassMenu,false);
			UtilityFunctions.ChangeActiveState(LicensePlateMenu,false);
			UtilityFunctions.ChangeActiveState(NeonMenu,false);
			UtilityFunctions.ChangeActiveState(PaintMenu,false);
			UtilityFunctions.ChangeActiveState(SelectMenu,false);
			UtilityFunctions.ChangeActiveState(WheelMenu,false);
			break;
		}
	}

	/// <summary>
	/// The cost comes from the element currently selected on CurrentCar, so UpdateCustomization
	/// must select it before buying. Types without a case cost 0 and always pass the balance check.
	/// </summary>
	public void UnlockItem(CustomizationManager.TypeOfCustomization typeOfCustomization) {
        int cost = 0;
        CarCustomization carType = CustomizationManager.Instance.CurrentCar;
		switch (typeOfCustomization) {
		case CustomizationManager.TypeOfCustomization.Car:
                cost = carType.CarCost;
			break;
		case CustomizationManager.TypeOfCustomization.Decal:
                cost = carType.CurrentDecal.DecalCost;
			break;
		case CustomizationManager.TypeOfCustomization.RoofAccesory:
                cost = carType.CurrentRoofAccesory.RoofAccesoryCost;
			break;
		case CustomizationManager.TypeOfCustomization.Glass:
                cost = carType.CurrentGlass.GlassCost;
			break;
		case CustomizationManager.TypeOfCustomization.Neon:
                cost = carType.CurrentNeon.NeonCost;
			break;
		case CustomizationManager.TypeOfCustomization.LicensePlate:
                cost = carType.LicensePlateCost;
			break;
		case CustomizationManager.TypeOfCustomization.Paint:
                cost = carType.CurrentCarPaint.PaintCost;
			break;
		case CustomizationManager.TypeOfCustomization.Wheels:
                cost = carType.CurrentWheel.WheelCost;
			break;
		case CustomizationManager.TypeOfCustomization.Wheels_Color:
                cost = carType.WheelColorCost;
			break;
		default:
			break;	
		}

		// With 500 money, a cost of 300 leaves 200; a cost of 600 only shows NMM and changes
		// nothing.
		if(SaveScore.Instance.Money>= cost) {
			if(!SaveScore.Instance.FirstSpend) {
				SaveScore.Instance.FirstSpend = true;
			}
            AudioManager.Instance.PlayBuySound();
			// The manager unlocks first, then money is taken and saved and the label refreshed.
			// CheckCorrect follows so CarCorrect counts the newly bought item before achievements
			// are checked.
			CustomizationManager.Instance.UnlockItem(typeOfCustomization);
			SaveScore.Instance.DecreaseMoney (cost);
			SaveScore.Instance.save_on_android();
			moneyLabel.text = SaveScore.Instance.Money.ToString ();
			CheckCorrect();
			CheckGoogleAchievements();
            switch (typeOfCustomization)
            {
                case CustomizationManager.TypeOfCustomization.Car:
                    Icon_Unlock.SetActive(false);
                    // A car purchase also sends an event carrying the car's name.
                    Analytics.gua.sendEventHit("Boughtcar", carType.NameOfTheCar, null, -1);
                    break;
                case CustomizationManager.TypeOfCustomization.Decal:
                    Icon_Unlock.SetActive(false);
                    break;
                case CustomizationManager.TypeOfCustomization.RoofAccesory:
                    Icon_Unlock.SetActive(false);
                    break;
                case CustomizationManager.TypeOfCustomization.Glass:
				Icon_Unlock.SetActive(false);
                    break;
                case CustomizationManager.TypeOfCustomization.Neon:
                    Icon_Unlock.SetActive(false);
                    break;
                case CustomizationManager.TypeOfCustomization.Paint:
                    Icon_Unlock.SetActive(false);
                    break;
                case CustomizationManager.TypeOfCustomization.LicensePlate:
                    // Re-enters the plate menu so PlateUnlock, PlateLock and the input's enabled
                    // flag follow the new CustomLicensePlate.
                    ChangeMenu(Menu.LicensePlateMenu);
                    break;
                case CustomizationManager.TypeOfCustomization.Wheels:
                    Icon_Unlock.SetActive(false);
                    break;
                case CustomizationManager.TypeOfCustomization.Wheels_Color:
                    Icon_Unlock.SetActive(false);
                    break;
                default:
                    break;
            }
            // Redraws the slots so the Locked overlay on the bought element goes away.
            SetIcons();
        }
        else
        {
            NMM.SetActive(true);
        }
    }

	/// <summary>
	/// Looks the object up by name on each call and does nothing when it is absent.
	/// </summary>
	private void CheckGoogleAchievements() {
		GameObject googleObj = GameObject.Find("GoogleGamesManager");
		if(googleObj!=null) {
			googleObj.GetComponent<GoogleScript>().CheckAchievements();		
		}
	}

	/// <summary>
	/// The length for the open menu bounds num, and an out-of-range index returns before anything
	/// changes. With 6 wheels, currentLocation 3 and the slot at position 4 clicked, num is 7 and
	/// is ignored. Menus with no length (select, plate, None) do nothing.
	/// </summary>
	private void UpdateCustomization(int num) {
		int length = 0;
		switch (currentMenuState) {
		case Menu.CarMenu:
			length = CustomizationManager.Instance.CarDataLength;
			break;
		case Menu.DecalMenu:
			length = CustomizationManager.Instance.CurrentCar.DecalsLength;
			break;
		case Menu.RoofAccesoryMenu:
			length = CustomizationManager.Instance.CurrentCar.RoofAccesoriesLength; 
			break;
		case Menu.GlassMenu:
			length = CustomizationManager.Instance.CurrentCar.GlassesLength;
			break;
		case Menu.NeonMenu:
			length = CustomizationManager.Instance.CurrentCar.NeonsLength;
			break;
		case Menu.PaintMenu:
		case Menu.WheelColorMenu:
			length = CustomizationManager.Instance.CurrentCar.CarPaintLength;
			break;
		case Menu.WheelMenu:
			length = CustomizationManager.Instance.CurrentCar.WheelsLength;
			break;
		default:
			break;
		}
		if(length>0) {
			
			if(num >= length) {
				return;
			}
			
			if(num < 0) {
				return;
			}
			
			int tempCost;
			bool tempBought;
			
			switch (currentMenuState) {
			case Menu.CarMenu:
                // The bought state is read before selecting. The plate text is copied first and
                // SelectedCar set before ChangeCar, because SearchCarParts destroys and rebuilds
                // the model. The cost is read afterwards so it belongs to the new car.
                tempBought = CustomizationManager.Instance.Bought_Cars[num];
                CustomizationManager.Instance.LicensePlateText = LicensePlateInput.value;
				CustomizationManager.Instance.SelectedCar = num;
				ChangeCar();
                tempCost = CustomizationManager.Instance.CurrentCar.CarCost;
				break;
			case Menu.DecalMenu:
                // For parts, the Selected index is set and CustomizeCar applies it to the existing
                // model. The cost is read afterwards, so CurrentDecal and the other current parts
                // already point at the new choice.
                tempBought = CustomizationManager.Instance.Bought_Decal[num];
				CustomizationManager.Instance.SelectedDecals = num;
				CustomizationManager.Instance.CustomizeCar();
                tempCost = CustomizationManager.Instance.CurrentCar.CurrentDecal.DecalCost;
				break;
			case Menu.RoofAccesoryMenu:
                tempBought = CustomizationManager.Instance.Bought_Roof_Accesory[num];
				CustomizationManager.Instance.SelectedRoofAccesory = num;
				CustomizationManager.Instance.CustomizeCar();
                tempCost = CustomizationManager.Instance.CurrentCar.CurrentRoofAccesory.RoofAccesoryCost;
				break;
			case Menu.GlassMenu:
                tempBought = CustomizationManager.Instance.Bought_Glass[num];
				CustomizationManager.Instance.SelectedGlass = num;
				CustomizationManager.Instance.CustomizeCar();
                tempCost = CustomizationManager.Instance.CurrentCar.CurrentGlass.GlassCost;
				break;
			case Menu.NeonMenu:
                tempBought = CustomizationManager.Instance.Bought_Neon[num];
				CustomizationManager.Instance.SelectedNeon = num;
				CustomizationManager.Instance.CustomizeCar();
                tempCost = CustomizationManager.Instance.CurrentCar.CurrentNeon.NeonCost;
				break;
			case Menu.PaintMenu:
                tempBought = CustomizationManager.Instance.Bought_Paint[num];
				CustomizationManager.Instance.SelectedPaint = num;
				CustomizationManager.Instance.CustomizeCar();
                tempCost = CustomizationManager.Instance.CurrentCar.CurrentCarPaint.PaintCost;
				break;
			case Menu.WheelColorMenu:
                tempBought = CustomizationManager.Instance.Bought_Wheels_Color[num];
				CustomizationManager.Instance.SelectedWheelsColor = num;
				CustomizationManager.Instance.CustomizeCar();
                // The wheel colour price is one value per car, not per entry.
                tempCost = CustomizationManager.Instance.CurrentCar.WheelColorCost;
				break;
			case Menu.WheelMenu:
                tempBought = CustomizationManager.Instance.Bought_Wheels[num];
				CustomizationManager.Instance.SelectedWheels = num;
				CustomizationManager.Instance.CustomizeCar();

                tempCost = CustomizationManager.Instance.CurrentCar.CurrentWheel.WheelCost;
				break;
			default:
				return;
			}
			
			
			// An unbought element at cost 250 shows the price button with 250 on its label; a
			// bought one hides the button.
			if(tempBought) {
				UtilityFunctions.ChangeActiveState(Icon_Unlock,false);
			} else {
				UtilityFunctions.ChangeActiveState(Icon_Unlock,true);
				Icon_Unlock.transform.Find("CostLabel").GetComponent<UILabel>().text = tempCost.ToString();
			}
		}
	}

	/// <summary>
	/// Pages by direction, then clamps so the last visible slot never passes the final element.
	/// numberOfIcons ends as slot count minus one, or 0 in menus whose slots are hidden.
	/// </summary>
	private void MoveIcons(int direction) {
		currentLocation+= direction;
		int numberOfIcons = 0;
		int amountOfElements = 0;
		switch (currentMenuState) {
		case Menu.CarMenu:
			amountOfElements = CustomizationManager.Instance.CarDataLength;
			numberOfIcons = 0;
			break;
		case Menu.DecalMenu:
			amountOfElements = CustomizationManager.Instance.CurrentCar.DecalsLength;
			numberOfIcons = 0;
			break;
		case Menu.RoofAccesoryMenu:
			amountOfElements = CustomizationManager.Instance.CurrentCar.RoofAccesoriesLength; 
			numberOfIcons = 0;
			break;
		case Menu.GlassMenu:
			amountOfElements = CustomizationManager.Instance.CurrentCar.GlassesLength;
			numberOfIcons = icons.Length;	
			break;
		case Menu.NeonMenu:
			amountOfElements = CustomizationManager.Instance.CurrentCar.NeonsLength;
			numberOfIcons = icons.Length;
			break;
		case Menu.PaintMenu:
		case Menu.WheelColorMenu:
			amountOfElements = CustomizationManager.Instance.CurrentCar.CarPaintLength;
			numberOfIcons = icons.Length;
			break;
		case Menu.WheelMenu:
			amountOfElements = CustomizationManager.Instance.CurrentCar.WheelsLength;
			numberOfIcons = icons.Length;
			break;
		default:
			break;
		}

		if(numberOfIcons > 0) {
			numberOfIcons --;
		}

		// With 5 slots (offset 4) and 12 paints, moving right from 7 gives 8, and 8 + 4 >= 12 sets
		// it back to 12 - 4 - 1 = 7, showing elements 7 to 11.
		if(currentLocation+numberOfIcons>= amountOfElements ) {
			currentLocation = amountOfElements-numberOfIcons-1;
		}

		// The upper clamp runs first, so with 3 elements and 5 slots it gives 3 - 4 - 1 = -2,
		// which this step raises to 0.
		if(currentLocation< 0 ) {
			currentLocation = 0;
		}
		SetIcons();
	}

	/// <summary>
	/// Fills slot i with element currentLocation + i, sizing the texture per menu and showing
	/// Locked when the element is unbought. The range check only guards the texture and lock
	/// update, so slots past the end stay active with whatever they showed before. Car, Decal and
	/// Roof hide every slot, and any other state returns at the first slot without touching them.
	/// </summary>
	private void SetIcons() {
		int index = currentLocation;
		foreach(GameObject icon in icons) {
			UITexture iconTexture = icon.transform.Find("Icon").GetComponent<UITexture>();
			GameObject lockTexture = icon.transform.Find("Locked").gameObject;
			switch (currentMenuState) {
			case Menu.CarMenu:
				UtilityFunctions.ChangeActiveState(icon,false);
				break;
			case Menu.DecalMenu:
				UtilityFunctions.ChangeActiveState(icon,false);
				break;
			case Menu.RoofAccesoryMenu:
				UtilityFunctions.ChangeActiveState(icon,false);
				break;
			case Menu.GlassMenu:
				UtilityFunctions.ChangeActiveState(icon,true);
				iconTexture.width = 137;
				iconTexture.height = 137;
				if(index < CustomizationManager.Instance.CurrentCar.GlassesLength && index >= 0) {
					iconTexture.mainTexture = glass_buttons[index];
					UtilityFunctions.ChangeActiveState(lockTexture,!CustomizationManager.Instance.Bought_Glass[index]);
				}
				break;
			case Menu.NeonMenu:
				UtilityFunctions.ChangeActiveState(icon,true);
				iconTexture.width = 90;
				iconTexture.height = 90;
				if(index < CustomizationManager.Instance.CurrentCar.NeonsLength && index >= 0) {
					iconTexture.mainTexture = neon_buttons[index];
					UtilityFunctions.ChangeActiveState(lockTexture,!CustomizationManager.Instance.Bought_Neon[index]);
				}
				break;
			case Menu.PaintMenu:
                UtilityFunctions.ChangeActiveState(icon, true);
				iconTexture.width = 110;
				iconTexture.height = 85;
				if(index < CustomizationManager.Instance.CurrentCar.CarPaintLength && index >= 0) {
				iconTexture.mainTexture = paint_buttons[index];
					UtilityFunctions.ChangeActiveState(lockTexture,!CustomizationManager.Instance.Bought_Paint[index]);
				}
				break;
			case Menu.WheelMenu:
                UtilityFunctions.ChangeActiveState(icon, true);
				iconTexture.width = 90;
				iconTexture.height = 90;
				if(index < CustomizationManager.Instance.CurrentCar.WheelsLength && index >= 0) {
				iconTexture.mainTexture = wheel_buttons[index];
					UtilityFunctions.ChangeActiveState(lockTexture,!CustomizationManager.Instance.Bought_Wheels[index]);
				}
				break;
			case Menu.WheelColorMenu:
                UtilityFunctions.ChangeActiveState(icon, true);
				iconTexture.width = 90;
				iconTexture.height = 90;
				if(index < CustomizationManager.Instance.CurrentCar.CarPaintLength && index >= 0) {
				iconTexture.mainTexture = wheel_buttons[index];
					UtilityFunctions.ChangeActiveState(lockTexture,!CustomizationManager.Instance.Bought_Wheels_Color[index]);
				}
				break;
			default:
				return;
			}									
			index++;
		}
	}

	/// <summary>
	/// The one place that refreshes CarCorrect. Callers run it right before any decision that reads
	/// the flag.
	/// </summary>
	void CheckCorrect()
	{
        CarCorrect = CustomizationManager.Instance.CheckCorrect();
	}
}
