/// <summary>
/// One car of the catalogue: its prices and its lists of parts. The Current* parts are the ones
/// CustomizationManager.CustomizeCar has put on it.
/// </summary>
public class CarCustomization
{
    public string NameOfTheCar;
    public int CarCost;
    public int LicensePlateCost;
    public int WheelColorCost;

    /// <summary>
    /// The parts lists, indexed by CustomizationManager's Selected* numbers; every car in the
    /// catalogue has 3 decals, 3 roof accessories, 4 glasses, 4 neons, 6 paints and 6 wheels.
    /// </summary>
    public Decal[] Decals;
    public RoofAccesory[] RoofAccesories;
    public Glass[] Glasses;
    public Neon[] Neons;
    public CarPaint[] CarPaints;
    public Wheel[] Wheels;

    /// <summary>
    /// Null until CustomizeCar runs; then each holds an item from this car's own list.
    /// </summary>
    public Decal CurrentDecal;
    public RoofAccesory CurrentRoofAccesory;
    public Glass CurrentGlass;
    public Neon CurrentNeon;
    public CarPaint CurrentCarPaint;
    public Wheel CurrentWheel;

    /// <summary>
    /// Counts of the lists above.
    /// </summary>
    public int DecalsLength { get { return Decals.Length; } }
    public int RoofAccesoriesLength { get { return RoofAccesories.Length; } }
    public int GlassesLength { get { return Glasses.Length; } }
    public int NeonsLength { get { return Neons.Length; } }
    public int CarPaintLength { get { return CarPaints.Length; } }
    public int WheelsLength { get { return Wheels.Length; } }
}

/// <summary>
/// Each part holds only its price; one built without a cost is free.
/// </summary>
public class Decal
{
    public int DecalCost;
}

public class RoofAccesory
{
    public int RoofAccesoryCost;
}

public class Glass
{
    public int GlassCost;
}

public class Neon
{
    public int NeonCost;
}

public class CarPaint
{
    public int PaintCost;
}

public class Wheel
{
    public int WheelCost;
}
