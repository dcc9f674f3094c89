using UnityEngine;

public class ActionWithEnemy : MonoBehaviour
{
    public float range = 3f;
	// Use this for initialization
	void Start ()
    {
        //Adding sphere collider 
        SphereCollider col = this.gameObject.AddComponent<SphereCollider>();
        // The trigger radius is set once here, so changing range after Start does not resize the
        // sphere.
        col.radius = range;
        col.isTrigger = true;
    }

    void OnTriggerEnter(Collider other)
    {
        //If there are any humans inside sphere make them run 
        if(other.gameObject.tag == "Human")
        {
            Humans hum = other.gameObject.GetComponent<Humans>();
            if(hum != null)
                hum.run = true;
        }
        //If there are any warriors inside sphere make them attack
        if (other.gameObject.tag == "Warrior")
        {
            Warriors war = other.gameObject.GetComponent<Warriors>();
            if (war != null)
                war.attack = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        //Make humans stop run
        if (other.gameObject.tag == "Human")
        {
            Humans hum = other.gameObject.GetComponent<Humans>();
            // Humans stop running only if their player is tagged "Player". Warriors are never told
            // to stop attacking when they leave.
            if (hum != null && hum.player != null && hum.player.tag == "Player")
                hum.run = false;
        }
    }
	// Update is called once per frame
	void Update ()
    {
	
	}
}
