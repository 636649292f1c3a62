using UnityEngine;

public class SmartButton : MonoBehaviour
{
    public enum ButtonState { None, Down, Stay, Up }

    public Texture2D texture;
    public Rect ControlRect;
    public ButtonState buttonState = ButtonState.None;

    void Update()
    {
        bool pressed = false;
        foreach (Touch touch in Input.touches)
        {
            // Touches count from the bottom-left, GUI rects from the top-left.
            if (ControlRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
                pressed = true;
        }

        bool held = buttonState == ButtonState.Down || buttonState == ButtonState.Stay;
        if (pressed)
            buttonState = held ? ButtonState.Stay : ButtonState.Down;
        else
            buttonState = held ? ButtonState.Up : ButtonState.None;
    }

    void OnGUI()
    {
        if (texture != null)
            GUI.DrawTexture(ControlRect, texture);
    }
}
