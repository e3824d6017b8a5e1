/*
 * Press feedback. Clicked shows the sprite and grows it toward twice its initial scale over 0.3
 * seconds. Releasded hides the sprite and restores the scale at once.
 */
using UnityEngine;

public class OnClickEffect : MonoBehaviour {

    private SpriteRenderer myRenderer;
    private Transform myTrans;

    private Vector3 biggestScale;
    private Vector3 initialScale;

    private float moveLimitTime;

    private float duration = 0.3f;
    private bool scaling;

	// Use this for initialization
	void Awake () {
        myTrans = transform;
        myRenderer = GetComponent<SpriteRenderer>();

        initialScale = myTrans.localScale;
        biggestScale = initialScale * 2;
	}
	
	// Update is called once per frame
	void Update () {
        if (scaling)
        {
            // The weight rises from 0 to 1 as the remaining time goes from 0.3 to 0 (0.5 with 0.15
            // left). Each step starts from the current scale, so the sprite reaches double size by
            // the end.
            myTrans.localScale = Vector3.Lerp(myTrans.localScale, biggestScale, Mathf.InverseLerp(duration, 0, (moveLimitTime - Time.time)));

            if (Time.time > moveLimitTime)
                scaling = false;
        }
	}

    public void Clicked()
    {
        myRenderer.enabled = true;

        moveLimitTime = Time.time + duration;
        scaling = true;
    }

    public void Releasded()
    {
        myRenderer.enabled = false;

        scaling = false;
        myTrans.localScale = initialScale;
    }

}
