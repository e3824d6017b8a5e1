/*
 * Menu button behaviour. A press shows the child OnClickEffect. A release raycasts from the main
 * camera through the mouse position; only when the hit collider has this object's name does it
 * play a click and dispatch on that name to Menu or AudioManager.
 */
using UnityEngine;

public class MenuButtons : MonoBehaviour
{
    private OnClickEffect clickEffect;
    private string buttonName;
    private RaycastHit hit;
    private string clickedButtonName;
    
    void Awake()
    {
        buttonName = name;
        clickEffect = transform.GetChild(0).GetComponent<OnClickEffect>();
    }

    private void OnMouseUp()
    {
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
        {
            // Matching by name means the release must land on a collider with this button's name.
            // Names not listed in the switch only play the click.
            if (hit.collider.name == buttonName)
            {
                AudioManager.PlaySoundSingle("Click");

                switch (buttonName)
                {
                    case "StartBt": Menu.StartButton(); break;
                    case "NextBt": Menu.NextLevel(); break;
                    case "PreviousBt": Menu.PreviousLevel(); break;
                    case "ExtraBt": Menu.Extra(); break;
                    case "GodBt": GetComponent<Toggle>().ToggleSprite();
                        Menu.GodMode(); break;
                    case "GalleryBt": Menu.Gallery(); break;
                    case "DoranBt": Menu.Doran(); break;
                    case "RateBt": Menu.Rate(); break;
                    case "SettingsBt": Menu.Settings(); break;
                    case "HelpBt": Menu.Help(); break;
                    case "StartLevelBt": Menu.StartLevel(); break;
                    case "HangerBt": Menu.Hanger(); break;
                    // Toggle buttons flip their sprite, which Toggle also saves in PlayerPrefs,
                    // before the option itself changes.
                    case "MusicOption": GetComponent<Toggle>().ToggleSprite();
                        AudioManager.ToggleMusicOption(); break;
                    case "AudioOption": GetComponent<Toggle>().ToggleSprite();
                        AudioManager.ToggleAudioOption(); break;
                    case "Credits": Menu.Credits(); break;
                }
            }
        }

        // This runs whether or not the raycast hit, so the effect is always cleared on release.
        clickEffect.Releasded();
    }

    private void OnMouseDown()
    {
        clickEffect.Clicked();
    }

}
