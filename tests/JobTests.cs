/*
 * Drives the example through Script.Play command strings and then checks the objects and
 * components that Program.Find and Script.Get return by name. The commands load a scene, touch or
 * lift screen points, step frames and fire trigger or collision events. Printed lines such as
 * "sound win" are matched to tell which sounds fired. The last test builds a RandomFactory
 * directly and plays nothing.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// One test a job of the game, played through the example's levels.
public class JobTests
{
    [Fact]
    public void GasDrivesForwardAndTheWheelTurnsRight()
    {
        // Touch 1 at (400, 150) holds the gas and touch 2 at (1188, 292) turns the wheel right, so
        // after 100 frames the car should be ahead along z and to the right along x.
        Script.Play("scene Game1; touch 1 400 150; touch 2 1188 292; frames 100; lift 1; lift 2");
        Transform car = Program.Find("car").transform;
        Assert.True(car.position.z > 1 && car.position.x > 0);
        Assert.InRange(car.rotation.eulerAngles.y, 10, 180);
    }

    [Fact]
    public void PadsAndWheelSetBoostAndSteer()
    {
        Script.Play("scene Game1; touch 1 400 150; touch 2 1188 292; frames 3; lift 1; lift 2");
        CarPlayer car = Script.Get<CarPlayer>("car");
        Assert.Equal(1, car.boost);
        // Counted from the screen bottom, y 292 is GUI y 428. That puts the touch 100 px right of
        // and 100 px above the wheel centre (1088, 528), a 45 degree turn, half of 90, hence steer
        // 0.5.
        Assert.Equal(0.5f, car.steer, 3);
    }

    [Fact]
    public void WheelInTheSlotWinsOnce()
    {
        string printed = Script.Play("scene Game1; frames 1; enter slot FL; frames 3");
        // Single shows that the win sound fires once across the three frames the wheel stays
        // inside, not once per frame.
        Assert.Single(Regex.Matches(printed, "sound win"));
        Assert.True(Program.Find("won").active);
        Assert.Equal(NGameMenu.GameState.Won, NGameMenu.Instance.State);

        // With a second spot, one wheel in the first wins nothing until the second has one too.
        Script.Play("scene Game1; frames 1");
        GameObject rear = new GameObject("rear");
        rear.AddComponent<Collider>();
        Script.Get<ParkingController>("controls").colliders = new[] { Script.Get<ColCotroller>("slot"), rear.AddComponent<ColCotroller>() };
        Assert.DoesNotContain("sound win", Script.Play("enter slot FL; frames 3"));
        // RL entering rear fills the second spot while FL still sits in slot, so only now does the
        // win sound come.
        Assert.Contains("sound win", Script.Play("enter rear RL; frames 2"));
    }

    [Fact]
    public void TouchingTheFenceLoses()
    {
        string printed = Script.Play("scene Game1; frames 1; enter fence car; frames 1");
        Assert.Contains("sound loose", printed);
        Assert.True(Program.Find("lost").active);
    }

    [Fact]
    public void EachHitCostsAPoint()
    {
        Script.Play("scene Game1; frames 1; hit car car_park; hit car block; frames 1");
        // In ScoreAtZeroLosesTheLevel five hits reach zero, so the score starts at 5. A car_park
        // hit and a block hit take one each, leaving 3.
        Assert.Equal(3, Script.Get<Scores>("car").scores);
        Assert.Equal("3", Script.Get<UILabel>("score").text);
        Assert.Equal(NGameMenu.GameState.Playing, NGameMenu.Instance.State);
    }

    [Fact]
    public void CarPlaysEngineLandingTakeOffAndHits()
    {
        string printed = Script.Play("scene Game1; touch 1 400 150; frames 20; lift 1; hit car ground; frames 1;"
            + " leave car ground; hit car block; frames 1");
        // Regex '.' stops at a line break, so each sound must sit on the line after the one
        // before, in this order. Either hit1 or hit2 passes.
        Assert.Matches("sound engine.*\n.*sound jumpEnd.*\n.*sound jumpStart.*\n.*sound hit[12]", printed);
        CarPlayer car = Script.Get<CarPlayer>("car");
        Assert.Equal(1, car.CurrentGear);
        Assert.Equal(0.5f + car.RelativeEnginePower, car.GetComponent<AudioSource>().pitch, 4);
    }

    [Fact]
    public void Level1ButtonTurnsCamera1On()
    {
        Script.Play("scene menu; frames 1; click 30 50; frames 1");
        Assert.True(Program.Find("camera1").active);
    }

    [Fact]
    public void PickedCarIsFollowedAndItsLevelLoaded()
    {
        Script.Play("scene car_change; frames 1; send functions Right; frames 20");
        Transform camera = Program.Find("camera").transform;
        Assert.Equal("car2", camera.GetComponent<SmoothFollow>().Target.name);
        // A dot product above 0.999 with the unit vector to car2 means the camera looks within
        // about 2.6 degrees of it.
        Assert.True(Vector3.Dot(camera.forward, (Program.Find("car2").transform.position - camera.position).normalized) > 0.999f);
        Script.Play("send functions CarLevelChange; frames 1");
        Assert.Equal("Game2", Application.loadedLevelName);
    }

    [Fact]
    public void SceneryTurnsAndTheHintGoes()
    {
        Script.Play("scene car_change; frames 50");
        Transform car1 = Program.Find("car1").transform, car3 = Program.Find("car3").transform;
        Assert.Equal(30, car1.rotation.eulerAngles.y, 2);
        Script.Near(new Vector3(-4, 0, 0), car1.position);
        Script.Near(new Vector3(4, 0.5f, 1), car3.renderer.bounds.center);
        Assert.True(car3.position.x < 3.9f);
        Script.Near(new Vector3(-2.121f, 5, -2.121f), Program.Find("light").transform.position);
        Script.Play("scene Game1; frames 145");
        Assert.NotNull(Program.Find("hint"));
        Script.Play("frames 10");
        // The hint still exists 145 frames after Game1 loads and is gone by frame 155.
        Assert.Null(Program.Find("hint"));
    }

    [Fact]
    public void RandomPickGivesOneOfTheObjects()
    {
        GameObject[] objects = { new GameObject("a"), new GameObject("b") };
        RandomFactory factory = new RandomFactory { Objects = objects };
        Assert.Same(objects[1], factory.Get(1));
        // Get gives null for any index outside the array: 2, the length, here, and -1 on the next
        // line. GetRandom gives null for an empty array.
        Assert.Null(factory.Get(2));
        Assert.Null(factory.Get(-1));
        Assert.Contains(factory.GetRandom(), objects);
        Assert.Null(new RandomFactory { Objects = new GameObject[0] }.GetRandom());
    }
}
