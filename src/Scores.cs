/*
 * Tracks a hit allowance shown in a label. Each collision with an object named "car_park" or
 * tagged "block" costs one point, and both at once cost two; at zero the level is lost and this
 * component removes itself.
 */
using UnityEngine;

public class Scores : MonoBehaviour
{
	public UILabel text;
    public int scores = 5;
    // Use this for initialization
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        if (scores < 1)
        {
            SoundPlayer.PlaySound("loose");
            NGameMenu.Instance.OnLost();
            Destroy(this);
		}

        text.text = System.Convert.ToString(scores);
    }

    void OnCollisionEnter(Collision col) 
    {
        if (col.gameObject.name == "car_park")
        {
            Debug.Log("Ups");
            scores = scores - 1;
        }
        if(col.gameObject.tag == "block")
        {
            Debug.Log("Ups");
            scores = scores - 1;
        }
    }
}
