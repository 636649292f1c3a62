/*
 * Plays a car's engine and impact sounds and stops once the game leaves play. Awake switches both
 * audio sources on or off from the user setting, Start loops the engine clip, and Update bends the
 * engine pitch using values read from the CarEngine on the same object.
 */
using UnityEngine;

public class CarAudio : MonoBehaviour {

    public AudioSource engineSource;
    public AudioSource audioSource;
    public AudioClip engineLoop;
    public AudioClip jumpStart;
    public AudioClip jumpEnd;
    public AudioClip[] hits;

    CarEngine CE;

    void Awake() {
        if (UserSettings.SoundEnabled) {
            engineSource.enabled = true;
            audioSource.enabled = true;
        }
        else {
            engineSource.enabled = false;
            audioSource.enabled = false;
        }
    }

    void Start() {
        CE = GetComponent<CarEngine>();

        if (engineLoop != null) {
            engineSource.clip = engineLoop;
            engineSource.loop = true;
            engineSource.Play();
        }

        // Turning the component off stops Update, so the pitch stops following the engine.
        enabled = SoundPlayer.Enabled;
    }

    void Update() {
        if (engineSource.isPlaying) {
            // Gears 0 and 1 follow engine power and higher gears follow relative speed, always
            // offset by 0.5; a relativeSpeed of 1 gives pitch 1.5.
            float pitch = CE.CurrentGear < 2 ? 0.5f + Mathf.Abs(CE.RelativeEnginePower) : 0.5f + Mathf.Abs(CE.RelativeSpeed);
            pitch = Mathf.Clamp(pitch, -2.5f, 2.5f);
            engineSource.pitch = pitch;
        }

        // Outside play every AudioSource on the object and this component are destroyed, so the
        // car goes silent for good.
        if (NGameMenu.Instance.State != NGameMenu.GameState.Playing) {
            AudioSource[] sources = GetComponents<AudioSource>();
            foreach (AudioSource iter in sources) {
                Destroy(iter);
            }
            Destroy(this);
        }
    }

    /// <summary>
    /// Ground contact plays the landing clip; any other collision plays one random hit clip.
    /// </summary>
    void OnCollisionEnter(Collision col) {
        if (col.transform.tag == "ground") {
            if (jumpEnd != null) {
                audioSource.PlayOneShot(jumpEnd);
            }
        }
        else if (hits.Length > 0) {
            AudioClip clip = hits[UnityEngine.Random.Range(0, hits.Length)];
            audioSource.PlayOneShot(clip);
        }
    }

    void OnCollisionExit(Collision col) {
        if (col.transform.tag == "ground") {
            if (jumpStart != null) {
                audioSource.PlayOneShot(jumpStart);
            }
        }
    }
}
