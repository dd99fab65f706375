/*
 * Drives the level scene with waits and touch steps and checks the spinner's turn and the
 * on-screen steering wheel: the drawn rect and matrix, jangle, rotateAngle and SrotateAngle. It
 * also checks how the level start places the car, links the camera rig and HUD to it, and unpauses
 * time. Touch steps give a position and phase, with an optional finger id after them.
 */
using Parking;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// World z angle, which the Transform stub reads back in 0..360, so callers wrap differences
    /// with Repeat.
    /// </summary>
    private static float SpinnerAngle()
    {
        return Play.Get<Transform>("Spinner").eulerAngles.z;
    }

    [Fact]
    public void SpinnerTurns360DegreesASecondAboutZ()
    {
        Play.Run("level", "wait:1");
        float before = SpinnerAngle();
        Play.Then("wait:0.1");
        // 360 degrees a second times 0.1 s gives 36. Repeat keeps the difference positive when the
        // angle wraps past 360.
        Assert.Equal(36, Mathf.Repeat(SpinnerAngle() - before, 360), 2);
    }

    [Fact]
    public void WheelIsDrawnInTheCornerTurnedByJangleAndTheMatrixRestored()
    {
        Play.Run("level", "touch:170,120,Began", "touch:155,155,Moved");
        GUI.Draw draw = Assert.Single(GUI.draws);
        // The wheel is drawn in a 200 by 200 rect at (20, 260), whose centre (120, 360) is the
        // pivot.
        Assert.Equal(new Rect(20, 260, 200, 200), draw.rect);
        // Turned -45 degrees about the pivot (120, 360): the pivot stays where it is.
        Assert.Equal(Mathf.Sin(-45 * Mathf.Deg2Rad), draw.matrix[1, 0], 4);
        Assert.Equal(120, draw.matrix[0, 0] * 120 + draw.matrix[0, 1] * 360 + draw.matrix[0, 3], 2);
        // After drawing, GUI.matrix is expected back at identity, so its [1, 0] entry is 0.
        Assert.Equal(0, GUI.matrix[1, 0]);
    }

    [Fact]
    public void WheelFollowsTheDragWithin60DegreesAndResetsWhenReleasedOnIt()
    {
        Play.Run("level", "wait:0.5", "touch:170,120,Began", "touch:155,155,Moved");
        RotatableGuiItem wheel = Play.Get<RotatableGuiItem>("SteeringWheel");
        // rotateAngle is jangle over 60: -45 / 60 = -0.75.
        Assert.Equal(-45, wheel.jangle, 2);
        Assert.Equal(-0.75, wheel.rotateAngle, 3);

        // The test expects this move to leave jangle at -45, while SrotateAngle reaches -1.5.
        Play.Then("touch:120,170,Moved");
        Assert.Equal(-45, wheel.jangle, 2);
        Assert.Equal(-1.5, wheel.SrotateAngle, 3);

        // Releasing on the wheel zeroes jangle and rotateAngle at once. SrotateAngle then eases,
        // from -1.5 to -0.75 after 0.02 s.
        Play.Then("touch:130,130,Ended");
        Assert.Equal(0, wheel.jangle);
        Assert.Equal(0, wheel.rotateAngle);
        Play.Then("wait:0.02");
        Assert.Equal(-0.75, wheel.SrotateAngle, 3);
    }

    [Fact]
    public void ReleasedSteeringWithin02SnapsToZeroAndATouchOffTheWheelIsIgnored()
    {
        // A touch that begins off the wheel does not steer, even when it later moves over it.
        Play.Run("level", "touch:500,400,Began", "touch:155,155,Moved");
        RotatableGuiItem wheel = Play.Get<RotatableGuiItem>("SteeringWheel");
        Assert.Equal(0, wheel.jangle);

        // A small drag leaves SrotateAngle at -0.095. Once released, that value is within 0.2 of
        // zero, so it snaps straight to 0.
        Play.Then("touch:170,120,Began", "touch:170,125,Moved", "wait:0.02");
        Assert.Equal(-0.095, wheel.SrotateAngle, 3);
        Play.Then("touch:170,125,Ended", "wait:0.02");
        Assert.Equal(0, wheel.SrotateAngle);
    }

    [Theory]
    [InlineData("touch:500,400,Ended")]
    [InlineData("touch:155,155,Canceled")]
    public void OnlyTheSteeringFingerTurnsTheWheelAndItsEndAnywhereReleasesIt(string end)
    {
        // Finger 1 moves and ends off the wheel without affecting it; only finger 0, which began
        // on the wheel, steers.
        Play.Run("level", "touch:170,120,Began", "touch:155,155,Moved", "touch:600,100,Moved,1", "touch:600,100,Ended,1");
        RotatableGuiItem wheel = Play.Get<RotatableGuiItem>("SteeringWheel");
        Assert.Equal(-45, wheel.jangle, 2);
        Play.Then(end);
        Assert.Equal(0, wheel.jangle);
        Assert.Equal(0, wheel.rotateAngle);
    }

    [Fact]
    public void LevelStartBuildsTheCarOnSpotZeroAndResumesPlayAfterHalfASecond()
    {
        // Level 3 is seeded with 2 stars. The start resets stars to 0, pauses time and places the
        // car on that level's spot 0.
        Play.Run("level", "SaveScore.CurrentLevel=3", "SaveScore.StarsCollected=2");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, SaveScore.Instance.StarsCollected);
        MainCarScript main = Play.Get<MainCarScript>("MainCar");
        GameObject car = main.MyCar;
        Assert.Equal("Ambulance", car.name);
        HUD_CameraScript hud = Play.Get<HUD_CameraScript>("UI Root");
        Assert.Same(main, hud.TheMainCarScript);
        Assert.Same(car.GetComponent<CarController>(), hud.TheCarController);
        Assert.Equal(HUD_CameraScript.GoToWatchSide.Start, hud.GoToWatch);
        Transform rig = main.transform.Find("Car Camera Rig1");
        Assert.Equal(hud.StartCamPosition, rig.Find("Pivot").Find("Pivot").localEulerAngles);
        Assert.Equal(15, rig.GetComponent<ProtectCameraFromWallClip>().originalDist);
        Assert.Same(car.transform, rig.GetComponent<AutoCam>().Target);
        GameObject spot = Player.FindAny("Level 3 spot 0");
        Assert.Equal(spot.transform.position, car.transform.position);
        Assert.Equal(spot.transform.eulerAngles, car.transform.eulerAngles);
        BaseParkingLevelManager manager = Play.Get<BaseParkingLevelManager>("LevelManager");
        Assert.Equal(1, manager.TimesParked);
        Assert.Same(Play.Get<DirectionalArrow>("Arrow"), manager.TheDirectionalArrow);
        Assert.True(Player.FindAny("Arrow").renderer.enabled);
        Assert.True(car.GetComponent<CarController>().enabled);

        // Time is still paused at 0.4 s and resumes by 0.5 s, and the rig then sits on the car.
        Play.Then("wait:0.4");
        Assert.Equal(0, Time.timeScale);
        Play.Then("wait:0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(car.transform.position, rig.position);
    }

    [Fact]
    public void ALevelWithoutAnArrowStillPlacesTheCarAndResumesPlay()
    {
        // The scene is built without Play.Run, so the Arrow can be switched off before any time
        // passes.
        Engine.Reset();
        Scenes.Build("level");
        Player.FindAny("Arrow").SetActive(false);
        Play.Then("wait:0.6");
        GameObject car = Play.Get<MainCarScript>("MainCar").MyCar;
        Assert.Equal(Player.FindAny("Level 1 spot 0").transform.position, car.transform.position);
        Assert.True(car.GetComponent<CarController>().enabled);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void CarFunctionSwitchesDrivingButAlwaysFreesTheRigidbody()
    {
        // Turning the car function off disables driving, input and audio, yet the Rigidbody still
        // has no constraints and uses gravity.
        Play.Run("level", "MainCarScript.CarFunction:false");
        GameObject car = Play.Get<MainCarScript>("MainCar").MyCar;
        Assert.False(car.GetComponent<CarController>().enabled);
        Assert.False(car.GetComponent<CarUserControl>().enabled);
        Assert.False(car.GetComponent<CarAudio>().enabled);
        Assert.Equal(RigidbodyConstraints.None, car.GetComponent<Rigidbody>().constraints);
        Assert.True(car.GetComponent<Rigidbody>().useGravity);

        Play.Then("MainCarScript.CarFunction:true");
        Assert.True(car.GetComponent<CarAudio>().enabled);
    }

    [Fact]
    public void CameraFunctionPointsTheRigAtTheCarAndSetsTheWatchSide()
    {
        // Back sets the HUD's watch side, and the rig's AutoCam targets the car.
        Play.Run("level", "MainCarScript.CameraFunction:Back");
        Assert.Equal(HUD_CameraScript.GoToWatchSide.Back, Play.Get<HUD_CameraScript>("UI Root").GoToWatch);
        Assert.Same(Play.Get<MainCarScript>("MainCar").MyCar.transform, Play.Get<AutoCam>("Car Camera Rig1").Target);
    }
}
