using UnityEngine;

public class ColCotroller : MonoBehaviour {

    public bool isCollided = false;
    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "wheel")
        {
            SoundPlayer.PlaySound("win");
            NGameMenu.Instance.OnWon();
            // Removing the component stops OnTriggerStay from reporting the win again on later
            // frames.
            Destroy(this);
        }

    }

}
