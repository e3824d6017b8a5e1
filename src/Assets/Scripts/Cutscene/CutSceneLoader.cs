/*
 * When the camera's TopCollider trigger overlaps this object, it plays a sound, shows the first
 * child, hides the OnAirCamera object and turns off the background music.
 */
using UnityEngine;

public class CutSceneLoader : MonoBehaviour {

    public GameObject OnAirCamera;

    private GameObject cutSceneStuff;

    void Awake()
    {
        //cutscene prefab needs to have first child as cutscene stuff
        cutSceneStuff = transform.GetChild(0).gameObject;
    }

	void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "TopCollider")
        {
            AudioManager.PlaySoundSingle("YaHosein");
            cutSceneStuff.SetActive(true);
            OnAirCamera.SetActive(false);
            AudioManager.BackgroundMusicStatus(false);
        }

    }
}
