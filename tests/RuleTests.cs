/*
 * Pins down single rules of the car, the buttons, the wheel, the level outcome and the car choice.
 * Like the job tests, it plays command strings through Script.Play and reads state back by object
 * name. Several tests reload a scene partway through so that each step starts from a fresh level.
 */
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests
{
    /// <summary>
    /// Loads Game1 and runs one frame before setting the speed, so the velocity given along z is
    /// the one the next frame starts from.
    /// </summary>
    static CarPlayer CarAt(float speed)
    {
        Script.Play("scene Game1; frames 1");
        Script.Get<Rigidbody>("car").velocity = new Vector3(0, 0, speed);
        return Script.Get<CarPlayer>("car");
    }

    // The drag takes 25 m/s down to 22.5 and 60 m/s to 45.6 before the gear is picked.
    [Theory]
    [InlineData(25, 3)]
    [InlineData(60, 5)]
    public void GearFollowsSpeedUpToTheTopGear(float speed, int gear)
    {
        CarPlayer car = CarAt(speed);
        Script.Play("frames 1");
        // The top gear is 5, so the faster case shows the gear stops there.
        Assert.Equal(gear, car.CurrentGear);
    }

    [Fact]
    public void BrakeStopsTheCarAndReversesFromRestInGear0()
    {
        CarPlayer coasting = CarAt(5);
        Script.Play("frames 10");
        CarPlayer braking = CarAt(5);
        Script.Play("touch 1 100 150; frames 10; lift 1");
        // Both runs start fresh at 5 m/s. The only difference is the brake touch at (100, 150),
        // which must leave the car more than 1 m/s slower after 10 frames.
        Assert.True(braking.GetComponent<Rigidbody>().velocity.z < coasting.GetComponent<Rigidbody>().velocity.z - 1);

        CarPlayer car = CarAt(0);
        Script.Play("touch 1 100 150; frames 20; lift 1");
        Assert.True(car.GetComponent<Rigidbody>().velocity.z < -1);
        Assert.Equal(0, car.CurrentGear);
        // From rest the brake drives the car backwards in gear 0, with the pitch kept between 0.5
        // and 1.5.
        Assert.InRange(car.GetComponent<AudioSource>().pitch, 0.5f, 1.5f);
    }

    [Fact]
    public void FlippedCarIsSetUprightOnlyAfterResetTime()
    {
        Script.Play("scene Game1; frames 1; tilt car 90; frames 245");
        Transform car = Program.Find("car").transform;
        Assert.Equal(90, car.rotation.eulerAngles.z, 2);
        Script.Play("frames 10");
        // The sine is 0 at both 0 and 180 degrees, so either upright reading passes. The car is
        // set upright after frame 246 and by frame 256 from the tilt.
        Assert.Equal(0, Mathf.Sin(car.rotation.eulerAngles.z * Mathf.Deg2Rad), 3);
    }

    [Fact]
    public void SmartButtonGoesDownStayUpNone()
    {
        Script.Play("scene Game1; touch 1 400 150; frames 1");
        SmartButton gas = Script.Get<SmartButton>("gas");
        Assert.Equal(SmartButton.ButtonState.Down, gas.buttonState);
        Script.Play("frames 1");
        Assert.Equal(SmartButton.ButtonState.Stay, gas.buttonState);
        Script.Play("lift 1; frames 1");
        Assert.Equal(SmartButton.ButtonState.Up, gas.buttonState);
        Script.Play("frames 1");
        // The button reads Down on the first touched frame, Stay while held, Up on the frame after
        // the lift, then None.
        Assert.Equal(SmartButton.ButtonState.None, gas.buttonState);
    }

    // The wheel's centre lies at 1088, 528 in GUI pixels on a 1280 x 720 screen.
    [Fact]
    public void WheelAngleIsSignedAndClamped()
    {
        Script.Play("scene Game1; touch 1 950 192; frames 1");
        WheelControl wheel = Script.Get<WheelControl>("wheel");
        // Counted from the bottom, (950, 192) is GUI (950, 528), level with the centre and to its
        // left, so -90. (1230, 50) is GUI (1230, 670), below and right of the centre, past +90, so
        // it is clamped to 90.
        Assert.Equal(-90, wheel.Angle, 2);
        Script.Play("touch 1 1230 50; frames 1");
        Assert.Equal(90, wheel.Angle, 2);
        Script.Play("lift 1; frames 1");
        Assert.Equal(0, wheel.Angle);
    }

    [Fact]
    public void BrakeWinsOverGasAndTheEditorUsesTheKeyboard()
    {
        Script.Play("scene Game1; touch 1 400 150; touch 2 100 150; frames 3; lift 1; lift 2");
        CarPlayer car = Script.Get<CarPlayer>("car");
        // With gas and brake both held, boost is -1, so the brake wins.
        Assert.Equal(-1, car.boost);
        // In editor mode the Vertical and Horizontal axes give boost and steer directly.
        Script.Play("editor on; axis Vertical 0.5; axis Horizontal -1; frames 1; editor off");
        Assert.Equal(0.5f, car.boost);
        Assert.Equal(-1, car.steer);
    }

    [Fact]
    public void LevelIsWonOrLostOnce()
    {
        Script.Play("scene Game1; frames 1; enter slot FL; frames 1; enter fence car; frames 1");
        Assert.Equal(NGameMenu.GameState.Won, NGameMenu.Instance.State);
        Assert.False(Program.Find("lost").active);
        Script.Play("scene Game1; frames 1; enter fence car; frames 1; enter slot FL; frames 1");
        Assert.Equal(NGameMenu.GameState.Lost, NGameMenu.Instance.State);
        // Whichever outcome comes first stays. The later event neither changes the state nor shows
        // the other panel.
        Assert.False(Program.Find("won").active);
    }

    [Fact]
    public void ScoreAtZeroLosesTheLevel()
    {
        string printed = Script.Play("scene Game1; frames 1; hit car car_park; hit car car_park; hit car block; hit car block;"
            + " hit car block; frames 2");
        // Five hits in one batch bring the score from 5 to 0, which loses the level.
        Assert.Equal(NGameMenu.GameState.Lost, NGameMenu.Instance.State);
        Assert.True(Program.Find("lost").active);
        Assert.Contains("sound loose", printed);
    }

    [Fact]
    public void CarChoiceStopsAtBothEndsAndTogglesTheMinimap()
    {
        Script.Play("scene car_change; frames 1; send functions Left");
        SmoothFollow camera = Script.Get<SmoothFollow>("camera");
        Assert.Equal("car1", camera.Target.name);
        // Three Rights from car1 stop at car3, just as Left at car1 stayed there.
        Script.Play("send functions Right; send functions Right; send functions Right");
        Assert.Equal("car3", camera.Target.name);
        Script.Play("send functions Minimap_on");
        Assert.True(Program.Find("minimap").active);
        Script.Play("send functions Minimap_off");
        Assert.False(Program.Find("minimap").active);
        Script.Play("scene Game1; frames 1; send functions Cars; frames 1");
        Assert.Equal("car_change", Application.loadedLevelName);
    }

    [Fact]
    public void CarIsSilentWithSoundOffAndOnceTheLevelEnds()
    {
        string printed = Script.Play("sound off; scene Game1; frames 1; hit car block; frames 1; sound on");
        Assert.DoesNotContain("sound", printed);
        Script.Play("scene Game1; frames 1; enter fence car; frames 2");
        Assert.Null(Script.Get<CarAudio>("car"));
        // Two frames after losing, the car has no CarAudio and no AudioSource left, so later hits
        // print no sound.
        Assert.Empty(Program.Find("car").GetComponents<AudioSource>());
        Assert.DoesNotContain("sound", Script.Play("hit car block; frames 1"));
    }
}
