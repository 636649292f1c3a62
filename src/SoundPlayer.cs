using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    public AudioClip[] clips;

    static SoundPlayer instance;

    public static bool Enabled
    {
        get
        {
            return UserSettings.SoundEnabled;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public static void PlaySound(string name)
    {
        if (!Enabled)
            return;

        foreach (AudioClip clip in instance.clips)
        {
            if (clip.name == name)
            {
                instance.GetComponent<AudioSource>().PlayOneShot(clip);
                return;
            }
        }
    }
}
