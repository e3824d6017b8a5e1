/*
 * Moves and spins the object in world space. It bounces off a min/max rectangle by reversing the
 * axis that went out of bounds, and picks a new random motion at random intervals.
 */
using UnityEngine;

public class MenuColor : MonoBehaviour {

    private Transform myTrans;

    public float minX;
    public float maxX;
    public float minY;
    public float maxY;

    public float moveSpeed;
    public float rotateSpeed;

    private Vector3 direction;
    private Vector3 orientation;

    private float nextTime;

	// Use this for initialization
	void Awake () {
        myTrans = transform;

        Randomize();
	}
	
	// Update is called once per frame
	void Update () {
        if (Time.time > nextTime)
            Randomize();

        if (myTrans.position.x < minX || myTrans.position.x > maxX)
            direction.x *= -1f;
        if (myTrans.position.y < minY || myTrans.position.y > maxY)
            direction.y *= -1f;

        myTrans.Translate(direction*Time.deltaTime, Space.World);
        myTrans.Rotate(orientation*Time.deltaTime);
	}

    void Randomize()
    {
        // With the integer overload, the next change comes 0 to 6 whole seconds later.
        nextTime = Time.time + Random.Range(0, 7);

        // Integer Random.Range(-1, 2) returns -1, 0 or 1, so each axis moves at -moveSpeed, zero
        // or +moveSpeed.
        direction = new Vector3(Random.Range(-1, 2) * moveSpeed,
                                    Random.Range(-1, 2) * moveSpeed, 0);

        orientation = new Vector3(0, 0, Random.Range(0, rotateSpeed)) * Random.Range(-1, 2);
    }
}
