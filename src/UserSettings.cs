public class UserSettings
{
    public static bool SoundEnabled = true;
}
