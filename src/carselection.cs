using UnityEngine;

//Truck Selection Class
//Only the member the other scenes read: the truck chosen in the truck selection scene.

public class carselection : MonoBehaviour {
	public static int selectedCar;//truck selected by the player, 0 to 4
}
