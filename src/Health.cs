using UnityEngine;

public class Health : MonoBehaviour
{
    public float health = 100f;
    void Update()
    {
    }

    /// <summary>
    /// There is no clamp, so health can drop below zero.
    /// </summary>
    public void TakeDamage(float delta)
    {
        this.health -= delta;
    }
}
