/*
 * Menu callbacks for car selection. currentCar indexes cars and points the follow camera at the
 * chosen one; Left and Right stay within the array, and CarLevelChange loads the scene for index
 * 0, 1 or 2, doing nothing for any other index.
 */
using UnityEngine;

public class Functions : MonoBehaviour {
	public UILabel text;
	public SmoothFollow target;
	public Transform[] cars;
	public GameObject minimap;
	private Transform car;
	private int currentCar;
	void Minimap_on()
	{
		minimap.active = true;
	}
	void Minimap_off()
	{
		minimap.active = false;
	}
	void CarLevelChange()
	{
	  if (currentCar == 0) {
	   Application.LoadLevel("Game1");
	  }
	  if (currentCar == 1) {
	   Application.LoadLevel("Game2");
	  }
	  if (currentCar == 2) {
	   Application.LoadLevel("Game3");
	  }
	 }
	void Cars()
	{
	  Application.LoadLevel("car_change");
	}
	void Left()
	{
		if (currentCar > 0)
		{
			currentCar--;
			car = cars[currentCar];
			target.Target = car;
		}
		Debug.Log("Left");
	}
	void Right()
	{
		if (currentCar < cars.Length-1)
		{
			currentCar++;
			car = cars[currentCar];
			target.Target = car;
		}
	}
	void Start () {
		car = cars[currentCar];
		target.Target = car;
	}
	void Update () {
		
  }
}
