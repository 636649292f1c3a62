using UnityEngine;

/// <summary>
/// Pressing the button only switches camera1 on; nothing here switches it off again.
/// </summary>
public class Button : MonoBehaviour {

	public GameObject camera1;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{
		// Make a background box
		GUI.Box(new Rect(10,10,100,90), "Loader Menu");
		
		// Make the first button. If it is pressed, the camera is activated
		if(GUI.Button(new Rect(20,40,80,20), "Level 1")&& camera1.active == false) {
			camera1.active = true;
		}
	}
}
