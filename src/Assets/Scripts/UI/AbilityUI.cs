/*
 * On-screen ability panel that follows the player and shows remaining charges. Initialize finds
 * the object tagged Player, hides a child slot for each locked ability and caches the count label
 * of each unlocked one. Update keeps the panel at the player's screen position, and UseAbility
 * broadcasts Press, spends a charge, refreshes the label and turns off player input until the
 * player turns it back on.
 */
using UnityEngine;
using UnityEngine.UI;
using Messaging;

public class AbilityUI : MonoBehaviour 
{
	private Transform _transform;
	private Transform playerTransform;
	private Player player;
	private Text[] abilityCount = new Text[2];

	public void Initialize()
	{
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
		playerTransform = player.transform;
		_transform = GetComponent<Transform>();

		// Child i maps to ability i, and the player holds only two abilities, so more than two
		// children would index past them.
		for(int i = 0; i < _transform.childCount; i++)
		{
			if(!player.GetAbility(i).IsUnlocked)
	        {
				_transform.GetChild(i).gameObject.SetActive(false);
	        }
	        else
	        {
				// The count label is the first child of each slot.
				abilityCount[i] = _transform.GetChild(i).GetChild(0).GetComponent<Text>();
	        }		
		}
	}

	void Update () 
	{
		CorrectPosition();
	}

	public void CorrectPosition()
	{
		if(playerTransform != null)
		{
			// Follows the player in screen space each frame, once Initialize has set
			// playerTransform.
			_transform.position = Camera.main.WorldToScreenPoint(playerTransform.position);   
		}
	}

	public void UseAbility(int id)
	{
        //Event is pushed to millitary equipemnts
        MessageDispatcher.Instance.DispatchEvent(GameEvent.EventNames.Press);

        player.UseAbility(id);
        abilityCount[id].text = player.GetAbilityCount(id).ToString();
		// Player input stays off until GameController raises OnHalfUnpaused.
		player.DisableInput();

    }
}
