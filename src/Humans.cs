/*
 * Drives a wandering character that flees from the transform in player, then pauses facing it, and
 * otherwise strolls between random points around its parent with rests between them. Knights set
 * run and replace player from their trigger sphere, and the dead flag hands the death to
 * HumansLeftShower and a Die component. Update checks death, flight, the post-flight pause, then
 * wandering, which begins only after timer drops below zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Humans : MonoBehaviour
{
    public float speed = 1;
    public float rotationSpeed = 1;
    public Transform player;
    public float timer;
    public float postRange = 1;
    public float time = 0.3f;
    /// <summary>
    /// True once the post-flight pause is armed, so timer is reset to time once per flight rather
    /// than every frame.
    /// </summary>
    public bool runned = false;
    public Vector3 newPosit;
    public float walk = 1;
    public bool walked = true;
    public float closeWalk = 0.1f;
    public float timeToStay = 1;
    public float secondTimer;
    public float secondTime = 1;
    public bool run;
    public bool dead;


    void Start()
    {
        // Knights overwrite this when they reach the character, so flight is then away from that
        // knight.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        newPosit = NewPos();
    }
    public Vector3 NewPos()
    {
        // With postRange 1 and the parent at (5, 2, 5), x and z fall between 4 and 6 and y is 0.
        return new Vector3(Random.RandomRange(-postRange, postRange) + transform.parent.position.x, 0, Random.RandomRange(-postRange, postRange) + transform.parent.position.z);
    }
    void Update()
    {
        // No return follows, so the rest of Update still runs this frame; the component is gone
        // afterwards, so DownCount fires once per death.
        if (dead)
        {
            GameObject.Find("HumanCountText").GetComponent<HumansLeftShower>().DownCount();
            Destroy(GetComponent<Rigidbody>());
            gameObject.AddComponent<Die>();
            Destroy(gameObject.GetComponent<Humans>());
        }
        if (run)
        {
            runned = false;
            timer = 0;
            Vector3 direction = new Vector3(transform.position.x - player.position.x, 0, transform.position.z - player.position.z).normalized;
            transform.position += direction * speed * Time.deltaTime;
            // Quaternion.Lerp clamps t to 0..1, so a rotationSpeed of 1 or more snaps to the new
            // heading every frame.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed);
            transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("attack", false);
            transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("idle", false);
            transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("run", true);
            transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("dead", false);
        }
        else
        {
            // Also runs on the first frame because runned starts false, so a new character stands
            // idle for time seconds before wandering.
            if (!runned)
                timer = time;
        }
        if (timer > 0)
        {

            runned = true;
            timer -= Time.deltaTime;
            Vector3 direction = new Vector3(transform.position.x - player.position.x, 0, transform.position.z - player.position.z).normalized;
            // The negated direction faces the pursuer while standing idle.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(-direction), rotationSpeed);
            transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("attack", false);
            transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("idle", true);
            transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("run", false);
            transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("dead", false);
        }
        if (!run && timer < 0)
        {
            if (Vector3.Distance(transform.position, newPosit) < closeWalk)
            {
                newPosit = NewPos();
                walked = false;
                secondTimer = secondTime;
            }
            if (walked)
            {
                transform.position += (newPosit - transform.position).normalized * walk * Time.deltaTime;
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation((newPosit - new Vector3(transform.position.x, 0, transform.position.z)).normalized), rotationSpeed);
                transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("attack", false);
                transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("idle", false);
                transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("run", true);
                transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("dead", false);
            }
            if (!walked && secondTimer > 0)
            {
                transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("attack", false);
                transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("idle", true);
                transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("run", false);
                transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("dead", false);
            }
            // Checked before the decrement, so walking resumes on the frame after secondTimer goes
            // negative.
            if (secondTimer < 0)
                walked = true;

            if (!walked)
                secondTimer -= Time.deltaTime;
        }
    }
}
