using UnityEngine;

public class AppSettings
{
    public static float ScreenWidth
    {
        get
        {
            return Screen.width;
        }
    }
    public static float ScreenHeight
    {
        get
        {
            return Screen.height;
        }
    }
}
