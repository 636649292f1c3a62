using UnityEngine;

public class WheelControl : MonoBehaviour
{
    public Texture2D texture;
    public Rect ControlRect;
    public float maxAngle = 90;

    public float Angle { get; private set; }

    void Update()
    {
        Angle = 0;
        foreach (Touch touch in Input.touches)
        {
            // Touches count from the bottom-left, GUI rects from the top-left.
            Vector2 point = new Vector2(touch.position.x, Screen.height - touch.position.y);
            if (ControlRect.Contains(point))
            {
                // 0 is straight up and positive is to the right, so steer = Angle / maxAngle.
                float angle = Mathf.Atan2(point.x - ControlRect.center.x, ControlRect.center.y - point.y) * Mathf.Rad2Deg;
                Angle = Mathf.Clamp(angle, -maxAngle, maxAngle);
            }
        }
    }

    void OnGUI()
    {
        if (texture != null)
            GUI.DrawTexture(ControlRect, texture);
    }
}
