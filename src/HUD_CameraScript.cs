using UnityEngine;

/// <summary>
/// The component on "UI Root": the HUD's camera controls, which side of the car it watches from and
/// the car it watches.
/// </summary>
public class HUD_CameraScript : MonoBehaviour
{
    public enum GoToWatchSide
    {
        Start,
        Back,
        Front
    }

    public GoToWatchSide GoToWatch = GoToWatchSide.Start;
    public Vector3 StartCamPosition;
    public MainCarScript TheMainCarScript;
    public CarController TheCarController;

    public void SetTarget(MainCarScript mainCarScript, CarController carController)
    {
        TheMainCarScript = mainCarScript;
        TheCarController = carController;
    }
}
