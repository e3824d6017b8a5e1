/*
 * Moves the object opposite to the device tilt at speed units per second, then clamps its local
 * position to the min/max box.
 */
using UnityEngine;

public class GridAcceleration : MonoBehaviour {

	Transform myTrans;
	
	public float speed = 5;
	public float minX;
	public float maxX;
	public float minY;
	public float maxY;

	void Awake()
	{
		myTrans = transform;
	}
		
	void Update ()
	{
		var dir = -Input.acceleration;
		// Z is dropped so that tilting toward or away from the screen does not move it.
		dir.z = 0.0f;  
		myTrans.Translate(dir * speed * Time.deltaTime, Space.World);
		Vector3 newPos = myTrans.localPosition;
		
		if (newPos.x < minX)
			newPos.x = minX;
		if (newPos.x > maxX)
			newPos.x = maxX;
		if (newPos.y < minY)
			newPos.y = minY;
		if (newPos.y > maxY)
			newPos.y = maxY;
		
		myTrans.localPosition = newPos;
	}
}
