/*
 * Spawns the player's customized car and wires it into the level. Start pauses the game, resets
 * the star count, instantiates the car, and connects the HUD camera script and the camera rig. It
 * then passes the arrow to the level manager and places the car on parking spot 0. Finally it
 * enables driving and schedules an unpause after 0.5 seconds. CarFunction toggles the driving
 * components, and CameraFunction retargets the camera rig and chooses the watch side.
 */
using Parking;
using UnityEngine;

public class MainCarScript : MonoBehaviour
{
    public bool ActivateFlashBack = false;
    [HideInInspector] public bool FlashBackCrash = false;
    [HideInInspector] public bool FlashBackDrive = false;
    [HideInInspector] public bool FBD = false;
    [HideInInspector] public Texture2D APzero;

    private GameObject myCar;
    private Rigidbody carRigidBody;
    private Transform carJoint;
    private HUD_CameraScript myCameraScript;
    private BaseParkingLevelManager theLevelManager;

    public GameObject MyCar
    {
        get { return myCar; }
    }

    public Rigidbody CarRigidBody
    {
        get { return carRigidBody; }
    }

    public Transform CarJoint
    {
        get { return carJoint; }
    }

	private void Start ()
	{
        // The game stays paused while the car is placed and set up; the coroutine at the end of
        // Start resumes it.
        Singleton<SaveScore>.Instance.SetPause(-1);
        Singleton<SaveScore>.Instance.StarsCollected = 0;
        myCar = Singleton<CustomizationManager>.Instance.InstantiateCar();
        carRigidBody = UtilityFunctions.GetSafeComponent<Rigidbody>(myCar);
        GameObject gameObjectRef = UtilityFunctions.SecureGameObjectFind("UI Root");
        if (gameObjectRef != null)
        {
            myCameraScript = gameObjectRef.GetComponent<HUD_CameraScript>();
            if (myCameraScript == null)
            {
                Debug.LogError("No Hud CameraScript was found.");
            }
            else
            {
                // CameraFunction uses myCameraScript, so it is called only after the HUD script is
                // found.
                myCameraScript.SetTarget(this, MyCar.GetComponent<CarController>());
                CameraFunction(HUD_CameraScript.GoToWatchSide.Start);
            }
        }
        transform.Find("Car Camera Rig1").GetComponent<ProtectCameraFromWallClip>().originalDist = 15.0f;
        gameObjectRef = UtilityFunctions.SecureGameObjectFind("LevelManager");
        if (gameObjectRef != null)
        {
            theLevelManager = gameObjectRef.GetComponent<BaseParkingLevelManager>();
            if (theLevelManager != null)
            {
                gameObjectRef = UtilityFunctions.SecureGameObjectFind("Arrow");
                if (gameObjectRef != null)
                {
                    theLevelManager.SetDirectionalArrow(gameObjectRef.GetComponent<DirectionalArrow>());
                }
                // The car is positioned only when a level manager was found.
                SetCarPosition();
            }
        }
        CarFunction(true);
        StartCoroutine(Singleton<SaveScore>.Instance.UnPauseAfterDuration(0.5f));
    }

    /// <summary>
    /// SET turns the car's controller, user input and audio on or off. The arrow is shown and the
    /// rigidbody is unfrozen with gravity in either case.
    /// </summary>
    public void CarFunction(bool SET)
    {
        GameObject gameObjectRef = UtilityFunctions.SecureGameObjectFind("Arrow");
        if (gameObjectRef != null)
        {
            gameObjectRef.renderer.enabled = true;
        }
        MyCar.GetComponent<CarController>().enabled = SET;
        MyCar.GetComponent<CarUserControl>().enabled = SET;
        MyCar.GetComponent<CarAudio>().enabled = SET;
        MyCar.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        MyCar.GetComponent<Rigidbody>().useGravity = true;
    }
    /// <summary>
    /// Retargets the camera rig to the car and resets its wall-clip distance to 15. Every direction
    /// is stored in GoToWatch; Start also sets the inner pivot to the HUD's start angle.
    /// myCameraScript must already be set.
    /// </summary>
    public void CameraFunction(HUD_CameraScript.GoToWatchSide direction)
    {
        transform.Find("Car Camera Rig1").GetComponent<ProtectCameraFromWallClip>().originalDist = 15.0f;
        transform.Find("Car Camera Rig1").GetComponent<AutoCam>().SetTarget(MyCar.transform);
        switch (direction)
        {
            case HUD_CameraScript.GoToWatchSide.Start:

                myCameraScript.GoToWatch = direction;
                transform.Find("Car Camera Rig1").Find("Pivot").Find("Pivot").localEulerAngles = myCameraScript.StartCamPosition;
                break;
            default:
                myCameraScript.GoToWatch = direction;
                break;
        }
    }

    /// <summary>
    /// Parking spot 0 is used as the starting spot. The car copies its position and rotation, and
    /// the level manager's park count increases by one.
    /// </summary>
    private void SetCarPosition()
    {
        if (theLevelManager != null)
        {
            GameObject parkingSpotGameObject = theLevelManager.GetLevel().GetParkingSpotGameObject(0);

            if (parkingSpotGameObject != null)
            {
                MyCar.transform.position = parkingSpotGameObject.transform.position;
                MyCar.transform.eulerAngles = parkingSpotGameObject.transform.eulerAngles;
                theLevelManager.TimesParked++;
            }
        }
    }
}
