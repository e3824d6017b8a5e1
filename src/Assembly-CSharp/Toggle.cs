/*
 * A two-sprite toggle whose state is stored in PlayerPrefs under the object's name plus
 * "_toggleState".
 */
using UnityEngine;

public class Toggle : MonoBehaviour {

    public Sprite defaultSprite;
    public Sprite secondSprite;

    private SpriteRenderer mySprite;
    private bool isSecondOn;

	// Use this for initialization
	void Start () {
        mySprite = GetComponent<SpriteRenderer>();
        // The inspector value is replaced by the renderer's current sprite.
        defaultSprite = mySprite.sprite;

        // Set to the opposite of the stored state because the ToggleSprite call below flips it
        // back. A stored 1 shows the second sprite; 0 or a missing key shows the default.
        if (PlayerPrefs.GetInt(name + "_toggleState", 0) == 1)
            isSecondOn = false;
        else
            isSecondOn = true;

        ToggleSprite();
	}

    public void ToggleSprite()
    {
        if (isSecondOn)
            mySprite.sprite = defaultSprite;
        else
            mySprite.sprite = secondSprite;

        isSecondOn = !isSecondOn;

        PlayerPrefs.SetInt(name + "_toggleState", isSecondOn? 1 : 0);
    }
}
