using UnityEngine;

public class ColCotroller : MonoBehaviour {

    public bool isCollided = false;
    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "wheel")
        {
            // ParkingController wins the level once every spot reports a wheel.
            isCollided = true;
        }

    }

}
