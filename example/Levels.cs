// The levels that the game's scene files would hold, built out of the game's own classes with
// their fields set as a scene sets them. Art is blank: textures are left empty, clips are names.
using UnityEngine;

public static class Levels
{
    public static void Build(string name)
    {
        switch (name)
        {
            case "menu":
                Make("button").AddComponent<Button>().camera1 = Inactive("camera1");
                break;
            case "car_change":
                CarChange();
                break;
            case "Game1":
            case "Game2":
            case "Game3":
                Game();
                break;
            default:
                PlayerLoop.Print("no level " + name);
                break;
        }
    }

    static void CarChange()
    {
        Transform[] cars = new Transform[3];
        for (int i = 0; i < cars.Length; i++)
        {
            cars[i] = Make("car" + (i + 1), i * 4 - 4, 0, 0).transform;
            cars[i].gameObject.AddComponent<RotatorScript>().Speed = 30;
        }
        cars[2].GetComponent<RotatorScript>().BoundsCenterMode = true;
        cars[2].gameObject.AddComponent<Renderer>().localCenter = new Vector3(0, 0.5f, 1);

        RotateAroundScript light = Make("light", 0, 5, -3).AddComponent<RotateAroundScript>();
        light.RotatePoint = cars[1];
        light.Speed = 45;
        CameraAndFunctions(cars);
    }

    static void Game()
    {
        Solid("ground", 0, 0, 0).tag = "ground";
        GameObject car = Solid("car", 0, 0.35f, 0);
        car.AddComponent<Rigidbody>().mass = 1000;
        CarPlayer player = car.AddComponent<CarPlayer>();
        player.frontWheels = new[] { Wheel(car, "FL", -0.8f, 1.3f), Wheel(car, "FR", 0.8f, 1.3f) };
        player.rearWheels = new[] { Wheel(car, "RL", -0.8f, -1.3f), Wheel(car, "RR", 0.8f, -1.3f) };
        player.centerOfMass = Make("centerOfMass", 0, 0.2f, 0, car).transform;

        CarAudio carAudio = car.AddComponent<CarAudio>();
        carAudio.engineSource = car.AddComponent<AudioSource>();
        carAudio.audioSource = car.AddComponent<AudioSource>();
        carAudio.engineLoop = Clip("engine");
        carAudio.jumpStart = Clip("jumpStart");
        carAudio.jumpEnd = Clip("jumpEnd");
        carAudio.hits = new[] { Clip("hit1"), Clip("hit2") };
        car.AddComponent<Scores>().text = Make("score").AddComponent<UILabel>();

        ColCotroller slot = Solid("slot", 0, 0, 20).AddComponent<ColCotroller>();
        Solid("fence", 0, 0, 30).AddComponent<Fence>();
        Solid("car_park", 3, 0.35f, 20);
        Solid("block", -3, 0, 10).tag = "block";

        ParkingController controls = Make("controls").AddComponent<ParkingController>();
        controls.acceleration = Make("gas").AddComponent<SmartButton>();
        controls.brake = Make("brake").AddComponent<SmartButton>();
        controls.wheel = Make("wheel").AddComponent<WheelControl>();
        controls.colliders = new[] { slot };
        controls.cp = player;

        NGameMenu menu = Make("menu").AddComponent<NGameMenu>();
        menu.wonPanel = Inactive("won");
        menu.lostPanel = Inactive("lost");
        GameObject sound = Make("sound");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundPlayer>().clips = new[] { Clip("win"), Clip("loose") };
        CameraAndFunctions(car.transform);
        Make("hint").AddComponent<LifetimeDestroyer>().LifeTime = 3;
    }

    static void CameraAndFunctions(params Transform[] cars)
    {
        Functions functions = Make("functions").AddComponent<Functions>();
        functions.cars = cars;
        functions.target = Make("camera", 0, 5, -10).AddComponent<SmoothFollow>();
        functions.minimap = Inactive("minimap");
    }

    static Transform Wheel(GameObject car, string name, float x, float z)
    {
        GameObject wheel = Solid(name, x, 0, z, car);
        wheel.tag = "wheel";
        wheel.AddComponent<Renderer>().size = new Vector3(0.3f, 0.7f, 0.7f);
        return wheel.transform;
    }

    static GameObject Solid(string name, float x, float y, float z, GameObject parent = null)
    {
        GameObject solid = Make(name, x, y, z, parent);
        solid.AddComponent<Collider>();
        return solid;
    }

    static GameObject Make(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
    {
        GameObject made = new GameObject(name);
        if (parent != null)
            made.transform.parent = parent.transform;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    static GameObject Inactive(string name)
    {
        GameObject made = Make(name);
        made.active = false;
        return made;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }
}
