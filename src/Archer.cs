/*
 * Shoots an arrow at the target's current position every coolDown seconds. It computes a launch
 * speed from the height difference and the horizontal distance, turns to face the target with no
 * pitch, and fires only if that speed is within maxSpeed. Each arrow is loaded from Resources and
 * given the target point and damage, which Arrow uses to steer its facing and to hurt a Health on
 * impact.
 */
using UnityEngine;

public class Archer : MonoBehaviour
{
    public Transform target;

    public float maxSpeed = 10f;

    public float damage;

    public float coolDown = 2f;

    private float delta;

    /// <summary>
    /// Rotation that new arrows are spawned with; Arrow.Update turns it towards its flight
    /// direction afterwards.
    /// </summary>
    private Quaternion nilQuaternion = new Quaternion(0, 0, 0, 0);

    void Start()
    {
        delta = coolDown;
    }

    void Update()
    {
        // The first shot comes coolDown seconds after Start; any leftover time from a frame is
        // dropped when the timer resets.
        delta -= Time.deltaTime;
        if(delta < 0)
        {
            delta = coolDown;
            Shoot();
        }
    }

    public void Shoot()
    {
        //TargetPosition.
        Vector3 targetPos = target.transform.position;
        Vector3 position = this.transform.position;

        //Calculate time of flight
        float YOffset = position.y - targetPos.y;
        float XZOffset = Mathf.Sqrt((targetPos.x - position.x) * (targetPos.x - position.x) + (targetPos.z - position.z) * (targetPos.z - position.z));
        // Treats the shot as a horizontal launch that falls YOffset over XZOffset. For XZOffset
        // 10, YOffset 5 and gravity -9.81, this gives 98 / 9.90 ≈ 9.9. At the same height,
        // XZOffset 0 gives 0 / 0 = NaN and any other distance gives infinity, and neither passes
        // the maxSpeed check.
        float Velocity = 9.8f * XZOffset / Mathf.Sqrt(Mathf.Abs(2 * YOffset * Physics.gravity.y));

        //LookAt target
        transform.LookAt(targetPos);

        //Fix rotation: reset rotation around axis X to 0
        Vector3 ea = this.transform.rotation.eulerAngles;
        // With the pitch zeroed, forward is horizontal, so the arrow leaves level at Velocity.
        ea.x = 0;
        this.transform.rotation = Quaternion.Euler(ea);

        //Shoot
        if (Velocity <= maxSpeed)
        {
            GameObject arrow = Instantiate(Resources.Load("Arrow"), this.transform.position, nilQuaternion) as GameObject;
            arrow.GetComponent<Rigidbody>().velocity = this.transform.forward * Velocity;
            arrow.GetComponent<Arrow>().target = targetPos;
            arrow.GetComponent<Arrow>().damage = damage;
        }
    }
}
