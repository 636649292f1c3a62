/*
 * Sets up touch controls for a parking level and turns their state into car input. Buttons are
 * squares 7.5% of the screen width wide, placed from the bottom edge. Each frame the brake takes
 * priority over the accelerator, the steering value is the wheel angle over its maximum, and in
 * the editor keyboard axes replace both. The level is won once every parking collider reports a
 * wheel; with an empty array that happens on the first frame.
 */
using UnityEngine;

public class ParkingController : MonoBehaviour
{
    public SmartButton acceleration;
    public SmartButton brake;
    public WheelControl wheel;
    public ColCotroller[] colliders;

    public CarPlayer cp;
    public AudioClip winSound;
    public AudioClip looseSound;

    // Use this for initialization
    void Start()
    {
        float h = AppSettings.ScreenHeight;
        float w = AppSettings.ScreenWidth;

        float bw = AppSettings.ScreenWidth * 0.075f;
        float bh = AppSettings.ScreenWidth * 0.075f;

        brake.ControlRect = new Rect(bw * 0.5f, h - bh * 2.55f, bw * 2, bh * 2);
        acceleration.ControlRect = new Rect(bw * 3.5f, h - bh * 3, bw * 2, bh * 2);
        wheel.ControlRect = new Rect(w - bw * 3.5f, h - bh * 3.5f, bw * 3, bh * 3);
    }

    // Update is called once per frame
    void Update()
    {
        if (brake.buttonState == SmartButton.ButtonState.Stay)
        {
            cp.boost = -1;
        }
        else if (acceleration.buttonState == SmartButton.ButtonState.Stay)
        {
            cp.boost = 1;
        }
        else
        {
            cp.boost = 0;
        }


        cp.steer = wheel.Angle/wheel.maxAngle;

        if (Application.isEditor)
        {
            cp.boost = Input.GetAxis("Vertical");
            cp.steer = Input.GetAxis("Horizontal");
        }

        bool isWin = true;
        for (int i = 0; i < colliders.Length; ++i)
        {
            if (!colliders[i].isCollided)
                isWin = false;
        }

        if (isWin)
        {
            SoundPlayer.PlaySound("win");
            NGameMenu.Instance.OnWon();
            // Removing this component stops the win from firing again.
            Destroy(this);
        }
    }
}
