/*
 * Runs one fighter slot in a shop. Its PlayerPrefs key is the grandparent object's name, where a
 * stored 1 means unlocked, and the "Fighter" key names the selected fighter (F4 when unset). A tap
 * spends stars to unlock the fighter or selects it if it is already unlocked. Every enabled button
 * listens to the shared static OnFighterSelect event, so a purchase or selection makes all buttons
 * re-read PlayerPrefs and redraw.
 */
using UnityEngine;

public class BuyButton : MonoBehaviour {

	private enum Status { Locked, Unlocked, Selected };
	public int cost = 0;
	private string Name;
	private Status fighterStatus;
	private TextMesh txtCost;
	private Animation Puls;
	private SpriteRenderer fighterIcon;

	public static event GameEvent.Empty OnFighterSelect;

	private void OnEnable() {
		OnFighterSelect += GetStatus;
	}

	private void OnDisable() {
		OnFighterSelect -= GetStatus;

	}

	// Use this for initialization
	void Start () {
		// The hierarchy is read once: the cost label must be the parent's second child, and the
		// icon sits on the parent itself.
		Name = transform.parent.parent.name;
		txtCost = transform.parent.GetChild(1).GetComponent<TextMesh>();
		Puls = GetComponent<Animation>();
		fighterIcon = transform.parent.GetComponent<SpriteRenderer>();
		GetStatus();
	}
	
	/// <summary>
	/// A stored value other than 0 or 1 keeps the previous status. A button still marked Selected
	/// whose name is no longer the saved fighter drops back to Unlocked, which is how the old
	/// selection clears when another is chosen.
	/// </summary>
	private void GetStatus() {
		int Locked = PlayerPrefs.GetInt(Name, 0);
		if(Locked == 0) {
			fighterStatus = Status.Locked;
		} else if(Locked == 1) {
			fighterStatus = Status.Unlocked;
		}
		if(PlayerPrefs.GetString("Fighter", "F4") == Name) {
			fighterStatus = Status.Selected;
		} else if(fighterStatus == Status.Selected) {
			fighterStatus = Status.Unlocked;
		}
		SetupVisual ();
	}

	private void SetupVisual() {
		if(fighterStatus == Status.Locked) {
			txtCost.text = cost.ToString ();
			// An affordable locked fighter pulses at full opacity; an unaffordable one stops
			// pulsing and dims to alpha 102 of 255.
			if(StarManager.Stars >= cost) {
				Puls.transform.GetChild(0).GetComponent<SpriteRenderer> ().enabled = true;
				Puls.Play();
				fighterIcon.color = new Color32(178, 178, 178, 255); 
			} else {
				Puls.transform.GetChild(0).GetComponent<SpriteRenderer> ().enabled = false;
				Puls.Stop();
				fighterIcon.color = new Color32(178, 178, 178, 102); 
			}
		} else {
			txtCost.text = "-";
			if(fighterStatus == Status.Selected) {
				fighterIcon.color = new Color32(252, 208, 96, 255); 
				Puls.transform.GetChild(0).GetComponent<SpriteRenderer> ().enabled = false;
				Puls.Stop();
			} else {
				Puls.transform.GetChild(0).GetComponent<SpriteRenderer> ().enabled = true;
				Puls.Play();
				fighterIcon.color = new Color32(0, 255, 177, 255); 
			}
		}
	}

	private void OnMouseUp() {
		Purchase();
	}

	public void Purchase() {
		print ("Purchase");
		if(fighterStatus == Status.Locked) {
			if(StarManager.Stars >= cost) {
				StarManager.Stars -= cost;
				PlayerPrefs.SetInt(Name, 1);
				fighterStatus = Status.Unlocked;
				AudioManager.PlaySoundSingle("Upgrade");

				OnFighterSelect();
			} else {
				AudioManager.PlaySoundSingle("TargetMiss");
				StarManager.NotEnoughStars();
			}
		} else if(fighterStatus == Status.Unlocked) {
			PlayerPrefs.SetString("Fighter", Name);
			fighterStatus = Status.Selected;
			OnFighterSelect();
		} else {
			AudioManager.PlaySoundSingle("TargetMiss");
		}
	}
}
