/// <summary>
/// Scene numbers of the build and the amounts of the car catalogue (CustomizationManager.CarData).
/// </summary>
public static class Constants
{
    public const int MENU_SCREEN_SCENE_NUMBER = 0;
    public const int LEVEL_SELECTION_SCENE_NUMBER = 1;
    public const int CUSTOMIZE_MENU_SCENE_NUMBER = 2;
    public const int SHOP_SCENE_NUMBER = 3;

    public const int CARS_AVAILABLE_AMOUNT = 3;
    public const int DECAL_AVAILABLE_AMOUNT = 3;
    // Roof accessory 2 is the sirene.
    public const int ROOF_ACCESORY_AMOUNT = 3;
    public const int GLASS_AVAILABLE_AMOUNT = 4;
    public const int NEON_AVAILABLE_AMOUNT = 4;
    // Wheel colours are counted with the paints and drawn with the wheel images, so there are no more
    // paints than wheels.
    public const int PAINT_AVAILABLE_AMOUNT = 6;
    public const int WHEELS_AVAILABLE_AMOUNT = 6;
}
