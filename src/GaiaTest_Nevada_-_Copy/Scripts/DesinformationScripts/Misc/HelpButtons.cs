/*
 * Plays a click and opens a mail or web link, chosen by the object's name, when a tap is released
 * over this button.
 */
using UnityEngine;

public class HelpButtons : MonoBehaviour {

	private string buttonName;
	private RaycastHit hit;
	private string clickedButtonName;

	private void Awake() {
		buttonName = name;
	}

	private void OnMouseUp () {
		// The raycast checks that the pointer is still over this same collider at release, so
		// dragging off the button cancels the tap.
		if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) { 
			if (hit.collider.name == buttonName) {

				AudioManager.PlaySoundSingle("Click");
				switch(buttonName) {
				case "EmailBt":
					Application.OpenURL("mailto:support@studio.example");
					break;
				case "ShekarchiBt":
					Application.OpenURL("http://cafebazaar.ir/app/com.example.companionapp/");
					break;
				}
			}
		}
	}	
}
