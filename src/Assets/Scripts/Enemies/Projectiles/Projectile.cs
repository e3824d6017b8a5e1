using UnityEngine;

/// <summary>
/// Aims a shot at speed s1 so it meets a target moving at a constant velocity v0.
/// </summary>
public class Projectile : MonoBehaviour
{
    public GameObject target;

    // Dot(v_t+V, v_t+V) = speed^2
    // variables for solving quadratic equation
    float a, bp, c;
    float t1, t2, t;

    // time in secs to reach the target
    public float s1;

    Vector2 dp;
    Vector2 p0; // target initial pos
    Vector2 p1; // object pos
    Vector2 pc; // collision point
    Vector2 v0; // target velocity
    Vector2 v1; // my velocity to reach there

    void Awake()
    {
        v0 = target.GetComponent<Mover>().initialVel;
        // a depends only on s1 and v0, so it is computed once.
        a = s1*s1 - Vector2.Dot(v0, v0);
    }

    void Start()
    {
        Fire();
    }

    public void Fire()
    {
        FindProjectileVelocity();

        GetComponent<Rigidbody2D>().velocity = v1;

        // A marker cube at the predicted hit point, destroyed after t seconds, when the shot
        // should arrive.
        GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
        go.transform.position = pc;
        Destroy(go, t);
    }

    void FindProjectileVelocity()
    {
        p0 = target.transform.position;
        p1 = transform.position;

        dp = p0 - p1;

        bp = -Vector2.Dot(v0, dp);
        c = -Vector2.Dot(dp, dp);

        // Solves |dp + v0*t| = s1*t, which is (s1² - v0·v0)t² - 2(v0·dp)t - dp·dp = 0. bp is half
        // the linear term.
        float temp = Mathf.Sqrt(bp*bp - a*c);

        t1 = (-bp + temp) / (a);
        t2 = (-bp - temp) / (a);

        // Exactly one positive root is required. With none or two, the error is logged and v1 and
        // pc keep their old values. With a target at rest 10 units away and s1 5: a 25, bp 0, c
        // -100, so t1 = 2 and t = 2.
        if (t1 > 0 && t2 < 0)
        {
            t = t1;
        }
        else if (t1 < 0 && t2 > 0)
        {
            t = t2;
        }
        else
        {
            Debug.LogError("NO POSITIVE SOLUTIONS");
            return;
        }

        pc = p0 + (v0 * t);

        v1 = (pc - p1).normalized * s1;
    }
}
