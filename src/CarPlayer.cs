/*
 * Player car built on CarEngine. Start computes brake and gas rectangles from screen size, the
 * left and right 30% of the width starting at 52.5% of the height, then calls the base Start so
 * wheels and gears get set up.
 */
using UnityEngine;

public class CarPlayer : CarEngine
{

    //Controls
    public Texture2D gaz;
    public Texture2D tormoz;
    public Transform wheel;
    public GUIStyle buttonStyle;
    public GameObject camera1;
    public Texture2D camera;
    public bool cam = true;
    
    private Rect tormozRect;
    private Rect gazRect;
    private Transform[]checkPoints;
    public int ccp = 0;


    public override void Start()
    {
        var w = Screen.width; var h = Screen.height;
        tormozRect = new Rect(0, h * 0.525f, w * 0.3f, h * 0.3f);
        gazRect = new Rect(w * 0.7f, h * 0.525f, w * 0.3f, h * 0.3f);
         base.Start();
    }

    public override void Update()
    {
        base.Update();
    }
    void OnGUI()
    {
    }
}
