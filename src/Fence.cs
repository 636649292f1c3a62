/*
 * Any trigger entry loses the level and plays the losing sound.
 */
using UnityEngine;

public class Fence : MonoBehaviour
{
    void OnTriggerEnter()
    {
            NGameMenu.Instance.OnLost();
            SoundPlayer.PlaySound("loose");
    }
}
