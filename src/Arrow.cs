using UnityEngine;

public class Arrow : MonoBehaviour
{
    public Vector3 target;
    public float damage;
    void Update()
    {
        // Each frame the arrow eases 10% of the way towards a facing built from its offset to the
        // target, turned 90° about Z.
        Vector3 delta = this.transform.position - target;

        delta = Quaternion.Euler(0, 0, 90) * delta;
        transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.LookRotation(delta), 0.1f);
    }

    public void OnCollisionEnter(Collision coll)
    {
        Health health = coll.gameObject.GetComponent<Health>();
        if(health != null)
        {
            health.TakeDamage(damage);
        }
        // The arrow is destroyed on any collision, whether or not it did damage.
        Destroy(this.gameObject);
    }
}
