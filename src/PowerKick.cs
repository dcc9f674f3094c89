/*
 * Applies an area kick: each Warrior- or Human-tagged collider within range loses a random amount
 * of HP from the HPup on its first child, and grounded rigidbodies are knocked away.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerKick : MonoBehaviour 
{
	public float range = 4;
	public float strenght = 1;
	public float up = 1;
	public float damageMin = 30f;
	public float damageMax = 40;

	public void Kick()
	{
		Collider[] col = Physics.OverlapSphere (transform.position, range);

		foreach (Collider h in col) 
		{
			if (h.gameObject.tag == "Warrior"|| h.gameObject.tag == "Human")
			{

				HPup hpp = h.transform.GetChild (0).gameObject.GetComponent<HPup> ();
				hpp.HP -= Random.RandomRange (damageMin, damageMax);

				Vector3 direction = new Vector3 (h.gameObject.transform.position.x - transform.position.x, 0, h.gameObject.transform.position.z - transform.position.z);

				Rigidbody r = h.gameObject.GetComponent<Rigidbody> ();

				if (r != null) 
				{
					// Only bodies with near-zero vertical speed are launched; the horizontal push
					// is range minus distance, so with range 4 a target 1 unit away gets 3, plus
					// up, all scaled by strenght.
					if(Mathf.Abs(r.velocity.y) < 0.01f)
					r.velocity = ((direction.normalized * range -direction + Vector3.up * up) * strenght);
						
				}
			}
		}
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
}
