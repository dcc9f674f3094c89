/*
 * Runs a warrior's per-frame behaviour. While attack is set and player is alive, it turns toward
 * player and runs at it, switching to the attack animation within rangeMax. Otherwise it wanders
 * between random points around its parent, pausing at each one. Setting dead replaces this
 * component with Die. Each branch sets all four animator bools, so exactly one state is true.
 */
using UnityEngine;

public class Warriors : MonoBehaviour
{
	
	public Transform player;
	public float speed = 1;
	public float rotationSpeed = 1;
	/// <summary>
	/// Distance to player at which chasing stops and attacking starts.
	/// </summary>
	public float rangeMax = 0.1f;

	public float postRange = 1;
	public float walk = 1;
	/// <summary>
	/// True while moving toward newPosit, false while pausing there.
	/// </summary>
	public bool walked = true;

	public float closeWalk = 0.1f;
	public Vector3 newPosit;

	public float timeToStay = 1;
	/// <summary>
	/// Pause length in seconds, loaded into secondTimer at each arrival.
	/// </summary>
	public float secondTime = 1;
	public float secondTimer = 0;

	public bool dead = false;
	public bool attack = false;

	/// <summary>
	/// Random point within postRange of the parent on x and z, with y fixed at 0; for a parent at
	/// (10, 0, 5) and postRange 1, x falls in [9, 11] and z in [4, 6].
	/// </summary>
	Vector3 NewPos()
	{
		return new Vector3(Random.RandomRange(-postRange, postRange) + transform.parent.position.x, 0, Random.RandomRange(-postRange, postRange) + transform.parent.position.z);
	}

	// Use this for initialization
	void Start ()
	{
		player = null;
		newPosit = NewPos ();
	}

	// Update is called once per frame
	void Update ()
	{
		// Destroy is deferred to the end of the frame, so the rest of this Update still runs once
		// after death.
		if (dead) 
		{
			Destroy (GetComponent<Rigidbody> ());
			Debug.Log ("DIe");
			gameObject.AddComponent<Die> ();
			Destroy (gameObject.GetComponent<Warriors> ());
			transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("attack", false);
			transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("idle", false);
			transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("run", false);
			transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("dead", true);
		}

		// A missing target or one carrying Die clears attack, so the attack branch never reads a
		// null player.
		if (player == null || player.gameObject.GetComponent<Die>() != null) 
		{
			player = null;
			attack = false;
		}

		if (attack) 
		{
			// Points from player to this warrior, flattened to the ground plane; it is negated to
			// face and move toward player.
			Vector3 direction = new Vector3(transform.position.x - player.position.x, 0, transform.position.z - player.position.z).normalized;
			// rotationSpeed is the Lerp fraction, so 1 turns fully in one frame.
			transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation (-direction), rotationSpeed);
			if (Vector3.Distance(transform.position, player.position) > rangeMax) 
			{
				transform.position = transform.position + -direction * speed * Time.deltaTime;
				transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("attack", false);
				transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("idle", false);
				transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("run", true);
				transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("dead", false);
			}
			else
			{
				transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("attack", true);
				transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("idle", false);
				transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("run", false);
				transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("dead", false);
			}
		}
		else 
		{
			// On arrival, pick the next point and start a pause of secondTime seconds.
			if (Vector3.Distance (transform.position, newPosit) < closeWalk) 
			{
				newPosit = NewPos ();
				walked = false;
				secondTimer = secondTime;
			}
			if (walked)
			{
				transform.position = transform.position + (newPosit - transform.position).normalized * walk * Time.deltaTime;
				// Own y is dropped so the look direction matches the ground-level target.
				transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation((newPosit - new Vector3(transform.position.x, 0,transform.position.z)).normalized), rotationSpeed);
				transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("attack", false);
				transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("idle", false);
				transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("run", true);
				transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("dead", false);
			}
			if (!walked && secondTimer > 0) 
			{
				transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("attack", false);
				transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("idle", true);
				transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("run", false);
				transform.GetChild (0).gameObject.GetComponent<Animator> ().SetBool ("dead", false);
			}

			// The pause ends only once the countdown below has gone negative, one frame after it
			// crosses zero.
			if (secondTimer < 0) 
			{
				walked = true;
			}
			if (!walked) 
			{
				secondTimer -= Time.deltaTime;
			}
		}
	}
}
