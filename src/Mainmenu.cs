using UnityEngine;

//Main Menu Class
//Only the member the other scenes read: it tells level select and gameplay that the player came through the menu, whose music is still playing.

public class Mainmenu : MonoBehaviour {
	public static bool isFromMenu;
	
	void Awake() {
		isFromMenu = true;
	}
}
