using UnityEngine;

public class PKick : MonoBehaviour
{
    public float damageMin = 30, damageMax = 40;

    /// <summary>
    /// Only objects tagged Human, Knight or Warrior take damage, and their HPup must sit on the
    /// first child.
    /// </summary>
    void Kick()
    {
        if (tag == "Human" || tag == "Knight" || tag == "Warrior")
        {

            // Damage is a float between damageMin and damageMax, 30 to 40 by default.
            transform.GetChild(0).gameObject.GetComponent<HPup>().HP -= Random.RandomRange(damageMin, damageMax);
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
