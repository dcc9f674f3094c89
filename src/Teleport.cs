/*
 * Invisible trigger that sends an entering Human-tagged object to the paired destination by
 * reparenting it, picking a new wander point and placing it ahead of the new grandparent.
 */
using UnityEngine;

public class Teleport : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		gameObject.GetComponent<MeshRenderer> ().enabled = false;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Human") 
		{
			Humans human = other.gameObject.GetComponent<Humans> ();
			// A trigger named "1" sends to sibling index 1; any other name sends to sibling index
			// 0.
			if (gameObject.name == "1") 
			{
				other.transform.parent = gameObject.transform.parent.GetChild (1).GetChild (0);
			} 
			else 
			{
				other.transform.parent = gameObject.transform.parent.GetChild (0).GetChild (0);
			}
			human.newPosit = human.NewPos ();

			// Places the object five units along the grandparent's forward axis.
			other.transform.position = other.transform.parent.parent.position + (other.transform.parent.parent.forward * 5);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		
	}
}
