/*
 * Holds the car catalogue, the player's selected item of each kind and which items are owned.
 * Awake restores the selection from PlayerPrefs through BackToOriginal, which also fits the parts
 * onto the current car, then restores the plate text and the owned flags. UnlockItem and
 * CheckIfUnlocked map a customisation type to its owned array and selected index. SaveCar and
 * SaveBoughtItems write the state back. InstantiateCar applies the selection and remembers the car
 * it builds for DestroyCar.
 */
using UnityEngine;

/// <summary>
/// The car catalogue, the player's selection and what the player owns. The selection and plate text
/// are kept by SaveCar, the owned items by SaveBoughtItems (through SaveScore.save_on_android); Awake
/// reads both back from PlayerPrefs.
/// </summary>
public class CustomizationManager : Singleton<CustomizationManager>
{
    public enum TypeOfCustomization
    {
        None,
        Car,
        Decal,
        RoofAccesory,
        Glass,
        LicensePlate,
        Neon,
        Paint,
        Wheels,
        Wheels_Color
    }

    public TypeOfCustomization nextCustomizationMenu = TypeOfCustomization.None;

    /// <summary>
    /// Car 0 is free. Plate and wheel-colour prices run 300/200, 300/200 and 400/250 for the three
    /// cars.
    /// </summary>
    public CarCustomization[] CarData =
    {
        Car("Ambulance", 0, 300, 200),
        Car("Police Car", 800, 300, 200),
        Car("Fire Truck", 2500, 400, 250)
    };

    public int SelectedCar;
    public int SelectedDecals;
    public int SelectedRoofAccesory;
    public int SelectedGlass;
    public int SelectedNeon;
    public int SelectedPaint;
    public int SelectedWheels;
    public int SelectedWheelsColor;

    /// <summary>
    /// Each owned array is sized from Constants; wheel colours use the paint count, so they have
    /// one flag per paint.
    /// </summary>
    public bool[] Bought_Cars = OwnedFirst(Constants.CARS_AVAILABLE_AMOUNT);
    public bool[] Bought_Decal = OwnedFirst(Constants.DECAL_AVAILABLE_AMOUNT);
    public bool[] Bought_Roof_Accesory = OwnedFirst(Constants.ROOF_ACCESORY_AMOUNT);
    public bool[] Bought_Glass = OwnedFirst(Constants.GLASS_AVAILABLE_AMOUNT);
    public bool[] Bought_Neon = OwnedFirst(Constants.NEON_AVAILABLE_AMOUNT);
    public bool[] Bought_Paint = OwnedFirst(Constants.PAINT_AVAILABLE_AMOUNT);
    public bool[] Bought_Wheels = OwnedFirst(Constants.WHEELS_AVAILABLE_AMOUNT);
    public bool[] Bought_Wheels_Color = OwnedFirst(Constants.PAINT_AVAILABLE_AMOUNT);
    public bool CustomLicensePlate;

    public string LicensePlateText = string.Empty;

    private GameObject car;

    public int CarDataLength
    {
        get { return CarData.Length; }
    }

    /// <summary>
    /// SelectedCar must be 0, 1 or 2, or this throws.
    /// </summary>
    public CarCustomization CurrentCar
    {
        get { return CarData[SelectedCar]; }
    }

    /// <summary>
    /// BackToOriginal runs first, so a saved index outside the current car's lists throws there
    /// before anything else loads. Keys never saved keep the defaults: no plate text, no custom
    /// plate, and only item 0 owned.
    /// </summary>
    private void Awake()
    {
        BackToOriginal();
        LicensePlateText = PlayerPrefs.GetString("LicensePlateText", LicensePlateText);
        CustomLicensePlate = PlayerPrefs.GetInt("CustomLicensePlate", 0) == 1;
        LoadFlags("Bought_Cars", Bought_Cars);
        LoadFlags("Bought_Decal", Bought_Decal);
        LoadFlags("Bought_Roof_Accesory", Bought_Roof_Accesory);
        LoadFlags("Bought_Glass", Bought_Glass);
        LoadFlags("Bought_Neon", Bought_Neon);
        LoadFlags("Bought_Paint", Bought_Paint);
        LoadFlags("Bought_Wheels", Bought_Wheels);
        LoadFlags("Bought_Wheels_Color", Bought_Wheels_Color);
    }

    /// <summary>Puts the selected parts on the current car.</summary>
    public void CustomizeCar()
    {
        // Every Selected* index must lie within the current car's lists. The wheel colour is only
        // an index and is not placed on the car.
        CurrentCar.CurrentDecal = CurrentCar.Decals[SelectedDecals];
        CurrentCar.CurrentRoofAccesory = CurrentCar.RoofAccesories[SelectedRoofAccesory];
        CurrentCar.CurrentGlass = CurrentCar.Glasses[SelectedGlass];
        CurrentCar.CurrentNeon = CurrentCar.Neons[SelectedNeon];
        CurrentCar.CurrentCarPaint = CurrentCar.CarPaints[SelectedPaint];
        CurrentCar.CurrentWheel = CurrentCar.Wheels[SelectedWheels];
    }

    /// <summary>
    /// Builds the selected car, customised. Its model is art, so it is a blank placeholder named after
    /// the car; it stands still, frozen and without gravity, until MainCarScript frees it.
    /// </summary>
    public GameObject InstantiateCar()
    {
        CustomizeCar();
        // Each call makes a new object and overwrites car, so DestroyCar removes only the one made
        // last.
        car = new GameObject(CurrentCar.NameOfTheCar);
        Rigidbody body = car.AddComponent<Rigidbody>();
        // Frozen in place with no gravity until MainCarScript releases it.
        body.constraints = RigidbodyConstraints.FreezeAll;
        body.useGravity = false;
        car.AddComponent<CarController>();
        car.AddComponent<CarUserControl>();
        car.AddComponent<CarAudio>();
        return car;
    }

    public void DestroyCar()
    {
        if (car != null)
        {
            Destroy(car);
        }
    }

    /// <summary>The selected item of that type becomes owned.</summary>
    public void UnlockItem(TypeOfCustomization type)
    {
        // The plate is a single flag, not one per index. Other types mark the currently selected
        // index, so the item must be selected before it is unlocked.
        if (type == TypeOfCustomization.LicensePlate)
        {
            CustomLicensePlate = true;
        }
        else
        {
            BoughtItems(type)[SelectedItem(type)] = true;
        }
    }

    public bool CheckIfUnlocked(TypeOfCustomization type, int index)
    {
        // Unlike UnlockItem, this checks the given index, not the selection.
        return type == TypeOfCustomization.LicensePlate ? CustomLicensePlate : BoughtItems(type)[index];
    }

    /// <summary>True only when the selected car and every selected part are owned.</summary>
    public bool CheckCorrect()
    {
        // The license plate is not part of this check.
        return Bought_Cars[SelectedCar] && Bought_Decal[SelectedDecals] && Bought_Roof_Accesory[SelectedRoofAccesory]
            && Bought_Glass[SelectedGlass] && Bought_Neon[SelectedNeon] && Bought_Paint[SelectedPaint]
            && Bought_Wheels[SelectedWheels] && Bought_Wheels_Color[SelectedWheelsColor];
    }

    public void SetLicensePlateText(string text)
    {
        LicensePlateText = text;
    }

    /// <summary>Keeps the selection and the plate text.</summary>
    public void SaveCar()
    {
        PlayerPrefs.SetInt("SelectedCar", SelectedCar);
        PlayerPrefs.SetInt("SelectedDecals", SelectedDecals);
        PlayerPrefs.SetInt("SelectedRoofAccesory", SelectedRoofAccesory);
        PlayerPrefs.SetInt("SelectedGlass", SelectedGlass);
        PlayerPrefs.SetInt("SelectedNeon", SelectedNeon);
        PlayerPrefs.SetInt("SelectedPaint", SelectedPaint);
        PlayerPrefs.SetInt("SelectedWheels", SelectedWheels);
        PlayerPrefs.SetInt("SelectedWheelsColor", SelectedWheelsColor);
        PlayerPrefs.SetString("LicensePlateText", LicensePlateText);
        PlayerPrefs.Save();
    }

    /// <summary>Returns the selection, and the car's parts, to the last kept ones.</summary>
    public void BackToOriginal()
    {
        // Missing keys give 0, and item 0 of every list is owned at first, so a first run starts
        // with an owned setup.
        SelectedCar = PlayerPrefs.GetInt("SelectedCar", 0);
        SelectedDecals = PlayerPrefs.GetInt("SelectedDecals", 0);
        SelectedRoofAccesory = PlayerPrefs.GetInt("SelectedRoofAccesory", 0);
        SelectedGlass = PlayerPrefs.GetInt("SelectedGlass", 0);
        SelectedNeon = PlayerPrefs.GetInt("SelectedNeon", 0);
        SelectedPaint = PlayerPrefs.GetInt("SelectedPaint", 0);
        SelectedWheels = PlayerPrefs.GetInt("SelectedWheels", 0);
        SelectedWheelsColor = PlayerPrefs.GetInt("SelectedWheelsColor", 0);
        CustomizeCar();
    }

    /// <summary>Writes what is owned; PlayerPrefs.Save is left to the caller.</summary>
    public void SaveBoughtItems()
    {
        PlayerPrefs.SetInt("CustomLicensePlate", CustomLicensePlate ? 1 : 0);
        SaveFlags("Bought_Cars", Bought_Cars);
        SaveFlags("Bought_Decal", Bought_Decal);
        SaveFlags("Bought_Roof_Accesory", Bought_Roof_Accesory);
        SaveFlags("Bought_Glass", Bought_Glass);
        SaveFlags("Bought_Neon", Bought_Neon);
        SaveFlags("Bought_Paint", Bought_Paint);
        SaveFlags("Bought_Wheels", Bought_Wheels);
        SaveFlags("Bought_Wheels_Color", Bought_Wheels_Color);
    }

    /// <summary>
    /// Wheels_Color takes the default branch, and so do None and any other type not listed;
    /// SelectedItem below maps them the same way.
    /// </summary>
    private bool[] BoughtItems(TypeOfCustomization type)
    {
        switch (type)
        {
            case TypeOfCustomization.Car: return Bought_Cars;
            case TypeOfCustomization.Decal: return Bought_Decal;
            case TypeOfCustomization.RoofAccesory: return Bought_Roof_Accesory;
            case TypeOfCustomization.Glass: return Bought_Glass;
            case TypeOfCustomization.Neon: return Bought_Neon;
            case TypeOfCustomization.Paint: return Bought_Paint;
            case TypeOfCustomization.Wheels: return Bought_Wheels;
            default: return Bought_Wheels_Color;
        }
    }

    private int SelectedItem(TypeOfCustomization type)
    {
        switch (type)
        {
            case TypeOfCustomization.Car: return SelectedCar;
            case TypeOfCustomization.Decal: return SelectedDecals;
            case TypeOfCustomization.RoofAccesory: return SelectedRoofAccesory;
            case TypeOfCustomization.Glass: return SelectedGlass;
            case TypeOfCustomization.Neon: return SelectedNeon;
            case TypeOfCustomization.Paint: return SelectedPaint;
            case TypeOfCustomization.Wheels: return SelectedWheels;
            default: return SelectedWheelsColor;
        }
    }

    /// <summary>Flags are kept as a string of 1s and 0s.</summary>
    private static void SaveFlags(string key, bool[] flags)
    {
        // {true, false, true} is stored as "101".
        string text = string.Empty;
        foreach (bool flag in flags)
        {
            text += flag ? "1" : "0";
        }
        PlayerPrefs.SetString(key, text);
    }

    private static void LoadFlags(string key, bool[] flags)
    {
        // Reads as many flags as both the text and the array hold, so "10" into three flags sets
        // the first two and leaves the third unchanged. Any character other than '1' reads as
        // false, and an empty or missing value changes nothing.
        string text = PlayerPrefs.GetString(key, string.Empty);
        for (int i = 0; i < text.Length && i < flags.Length; i++)
        {
            flags[i] = text[i] == '1';
        }
    }

    /// <summary>Item 0 of every list is owned at first.</summary>
    private static bool[] OwnedFirst(int amount)
    {
        bool[] owned = new bool[amount];
        // The amount must be at least 1.
        owned[0] = true;
        return owned;
    }

    /// <summary>
    /// The catalogue: every car has the same parts at the same prices; car 0 and item 0 of every list
    /// cost nothing, and roof accessory 2 is the sirene.
    /// </summary>
    private static CarCustomization Car(string name, int carCost, int licensePlateCost, int wheelColorCost)
    {
        // Each call builds new part objects, so no two cars share a part object. Fire Truck, for
        // example, costs 2500 with its second decal at 200.
        return new CarCustomization
        {
            NameOfTheCar = name,
            CarCost = carCost,
            LicensePlateCost = licensePlateCost,
            WheelColorCost = wheelColorCost,
            Decals = new[] { new Decal(), new Decal { DecalCost = 200 }, new Decal { DecalCost = 400 } },
            RoofAccesories = new[] { new RoofAccesory(), new RoofAccesory { RoofAccesoryCost = 250 }, new RoofAccesory { RoofAccesoryCost = 600 } },
            Glasses = new[] { new Glass(), new Glass { GlassCost = 100 }, new Glass { GlassCost = 150 }, new Glass { GlassCost = 200 } },
            Neons = new[] { new Neon(), new Neon { NeonCost = 300 }, new Neon { NeonCost = 350 }, new Neon { NeonCost = 400 } },
            CarPaints = new[] { new CarPaint(), new CarPaint { PaintCost = 100 }, new CarPaint { PaintCost = 100 }, new CarPaint { PaintCost = 150 }, new CarPaint { PaintCost = 150 }, new CarPaint { PaintCost = 200 } },
            Wheels = new[] { new Wheel(), new Wheel { WheelCost = 150 }, new Wheel { WheelCost = 200 }, new Wheel { WheelCost = 250 }, new Wheel { WheelCost = 300 }, new Wheel { WheelCost = 350 } }
        };
    }
}
