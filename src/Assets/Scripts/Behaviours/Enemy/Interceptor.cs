/*
 * Works out where to aim at a target that is taken to move straight up at the camera's scroll
 * speed, so that a bullet fired from the FirePlace child at the weapon's bullet speed meets it.
 * SetTarget must be called before Solve. Solve returns false when there is no target or no usable
 * meeting time. After a true result, GetPointOfImpact and GetVelocity return the impact point and
 * the bullet velocity.
 */
using UnityEngine;

public class Interceptor : MonoBehaviour
{
    Transform        target          = null;
    Vector3          cameraSpeed;
    float            a;
    float            bp;
    float            c;
    float            t1;
    float            t2;
    float            t;
    float            s1;
    Vector2          dp;
    Vector2          p0;
    Vector2          p1;
    Vector2          pc;
    Vector2          v0;
    Vector2          v1;
    Transform        firePlace;


	void Awake()
    {
        firePlace = transform.FindChild("FirePlace");
	}

    void Start()
    {
        cameraSpeed = ShmupCamera.Instance.speed * Vector3.up;
        s1 = GetComponent<Weapon>().BulletSpeed;
        v0 = cameraSpeed;

        // Both the t² coefficient and the bullet speed are read once here. A BulletSpeed change
        // made after Start is not seen by Solve.
        a = s1 * s1 - Vector2.Dot(v0, v0);
    }

    public void SetTarget(Transform player)
    {
        target = player;
        return;
    }

    public Vector3 GetPointOfImpact()
    {
        return pc;
    }

    public Vector3 GetVelocity()
    {
        return v1;
    }

    public bool Solve()
    {
        if (null == target)
        {
            return false;
        }

        p0 = target.position;
        p1 = firePlace.position;
        dp = p0 - p1;
        bp = -Vector2.Dot(v0, dp);
        // With dp = p0 − p1, the meeting condition |dp + v0·t| = s1·t expands to a·t² + 2·bp·t + c
        // = 0, where bp is half the linear coefficient.
        c =  -Vector2.Dot(dp, dp);

        // A negative discriminant makes b NaN. Every comparison below is then false, so Solve
        // returns false.
        float b = Mathf.Sqrt( bp * bp - a * c);

        t1 = (-bp + b) / a;
        t2 = (-bp - b) / a;

        // Only the case with exactly one positive root is accepted. For example, v0 (0,2), s1 10
        // and dp (0,6) give a 96, bp −12, c −36 and b 60, so t1 = 0.75, t2 = −0.5 and t = 0.75.
        // Two positive or two negative roots return false.
        if (t1 > 0.0f && t2 < 0.0f)
        {
            t = t1;
        }
        else if (t1 < 0.0f && t2 > 0.0f)
        {
            t = t2;
        }
        else
        {
            return false;
        }

        pc = p0 + v0 * t;

        v1 = (pc - p1).normalized * s1;

        return true;
    }
}
