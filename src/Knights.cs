/*
 * Controls an allied fighter that guards Humans and engages Warriors entering a trigger sphere of
 * radius range that Start adds. OnTriggerEnter hands each newly arrived Warrior that is not yet
 * attacking to the first idle knight among this knight's siblings, or to this one, pointing the
 * warrior's player at that knight and queuing it in that knight's theyKick. Each Update first
 * drops a dying enemy from the queue, then chases or strikes theyKick[0]; with no enemy the knight
 * wanders near the Player, whose surroundings a coroutine re-samples every 1.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Knights : MonoBehaviour
{
    public float speed = 1;
    public float rotationSpeed = 1;
    /// <summary>
    /// Distance within which the knight stops closing in and plays the attack animation.
    /// </summary>
    public float rangeMax = 0.1f;
    public float range = 1;
    public Transform enemy;
    public Stack theyKickMe;
    /// <summary>
    /// Warriors engaging this knight; whenever the list is non-empty, Update takes theyKick[0] as
    /// the current enemy.
    /// </summary>
    public List<Transform> theyKick;
    /// <summary>
    /// Busy flag read by sibling knights in GetFree and by OnTriggerEnter to decide who takes a
    /// newcomer.
    /// </summary>
    public bool inFight;
    public float postRange = 1;
    public float walk = 1;
    public bool walked = true;
    public float closeWalk = 0.1f;
    public float timeToStay = 1;
    public Vector3 newPosit;
    public float secondTimer;
    public float secondTime = 1;
    /// <summary>
    /// True while a NewPosAfterDelay coroutine is pending, so Update starts at most one at a time.
    /// </summary>
    public bool corut;
    public bool dead;
    public bool attack;

    /// <summary>
    /// First idle knight among the parent's children. Falls back to this knight, so the result is
    /// never null.
    /// </summary>
    Transform GetFree()
    {
        // Siblings are scanned in hierarchy order, so the earliest idle knight gets the next
        // warrior.
        for (int i = 0; i < transform.parent.GetChildCount(); i++)
        {
            if (transform.parent.GetChild(i).gameObject.GetComponent<Knights>() != null)
            {
                Transform knight = transform.parent.GetChild(i);
                if (!knight.gameObject.GetComponent<Knights>().inFight)
                {
                    return knight;
                }
            }
        }
        return transform;
    }
    void OnTriggerEnter(Collider other)
    {
        // A Human touched while this knight is busy still flees, but from whichever transform it
        // already had; only an idle knight makes itself the pursuer.
        Humans hum = other.gameObject.GetComponent<Humans>();
        if (hum != null && other.gameObject.tag == "Human")
        {
            hum.run = true;
            if (!inFight)
            {
                hum.player = gameObject.transform;
                hum.run = true;
                // This lasts only until the next Update, which clears inFight while the knight has
                // no Warrior enemy.
                inFight = true;
            }
        }
        Warriors warrior = other.gameObject.GetComponent<Warriors>();
        if (warrior != null&&other.gameObject.tag=="Warrior" ) {

            // Only a warrior not yet attacking is handed out; e.g. with this knight busy and the
            // sibling at child index 2 the first idle one, the warrior targets that sibling, which
            // makes it its enemy and queues it.
            if (!warrior.attack)
            {
                if (inFight)
                {
                    Transform freeKnight = GetFree();
                    if (freeKnight != null)
                    {
                        warrior.player = freeKnight;
                        warrior.attack = true;
                        freeKnight.gameObject.GetComponent<Knights>().inFight = true;
                        freeKnight.gameObject.GetComponent<Knights>().enemy = other.transform;
                        freeKnight.gameObject.GetComponent<Knights>().attack = true;
                        freeKnight.gameObject.GetComponent<Knights>().theyKick.Add(other.transform);
                    }
                    else
                    {
                        warrior.player = gameObject.transform;
                        warrior.attack = true;
                        inFight = true;
                        theyKick.Add(other.transform);
                    }
                }
                else
                {
                    warrior.player = gameObject.transform;
                    warrior.attack = true;
                    inFight = true;
                    enemy = other.transform;
                    attack = true;
                    theyKick.Add(other.transform);
                }
            }

            // Reaching this point with this knight still idle means the warrior was already
            // attacking; it is claimed here anyway and added to this knight's queue as well.
            warrior.attack = true;
            if (!inFight)
            {
                warrior.player = gameObject.transform;
                warrior.attack = true;
                inFight = true;
                enemy = other.transform;
                theyKick.Add(other.transform);
            }
        }

    }
    /// <summary>
    /// The new point is picked only when the 1.5-second wait ends.
    /// </summary>
    IEnumerator NewPosAfterDelay()
    {
        corut = true;
        yield return new WaitForSeconds(1.5f);
        corut = false;
        newPosit = NewPos();
    }
    /// <summary>
    /// Runs first in Update so a warrior that gained a Die component leaves the queue before
    /// theyKick[0] is read; e.g. with queue [A, B] and A dying, B becomes the enemy.
    /// </summary>
    void DropDyingEnemy()
    {
        if (enemy != null&&enemy.gameObject.GetComponent<Die>()!=null)
        {
            theyKick.Remove(enemy);
            enemy = null;
            attack = false;
            inFight = false;
            if (theyKick.Count > 0)
            {
                enemy = theyKick[0];
                inFight = true;
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        // Leaving the sphere ends the Human's flight and starts its pause in Humans.
        if (other.gameObject.tag == "Human"&& other.gameObject.GetComponent<Humans>() != null)
        {
            Humans hum = other.gameObject.GetComponent<Humans>();
            hum.run = false;
        }
    }
    Vector3 NewPos()
    {
        // Wander points centre on the Player's current position, unlike Humans, which use their
        // parent, so idle knights trail the Player.
        Vector3 playPos = GameObject.FindGameObjectWithTag("Player").transform.position;
        return new Vector3(Random.RandomRange(-postRange, postRange) + playPos.x, 0, Random.RandomRange(-postRange, postRange) + playPos.z);
    }
    void Start()
    {
        newPosit = NewPos();
        // Built at runtime so its radius follows range; OnTriggerEnter and OnTriggerExit depend on
        // it.
        SphereCollider col = gameObject.AddComponent<SphereCollider>();
        col.radius = range;
        col.isTrigger = true;
    }
    void Update()
    {
        DropDyingEnemy();
        if (dead)
        {
            GameObject.Find("Canvas").GetComponent<AlliesIndicator>().RemoveIndicator();
            Destroy(GetComponent<Rigidbody>());
            Destroy(GetComponent<CapsuleCollider>());
            gameObject.AddComponent<Die>();
            Destroy(gameObject.GetComponent<Knights>());
        }
        // Clears the fight state when the enemy is gone or no longer carries Warriors; the queue
        // block below can restore enemy and attack in the same frame.
        if (enemy == null || enemy.gameObject.GetComponent<Warriors>() == null)
        {
            enemy = null;
            attack = false;
            inFight = false;
        }

        if (!corut)
        {
            StartCoroutine(NewPosAfterDelay());
        }

        // A non-empty queue forces attack mode every frame, overriding the reset above.
        if (theyKick.Count != 0)
        {
            enemy = theyKick[0];
            attack = true;
            transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("attack", true);
            transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("idle", false);
            transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("run", false);
            transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("dead", false);
        }
        if (attack && enemy != null)
        {
            Vector3 direction = -new Vector3(transform.position.x - enemy.position.x, 0, transform.position.z - enemy.position.z).normalized;
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed);
            if (Vector3.Distance(transform.position, enemy.position) > rangeMax)
            {
                transform.position += direction * speed * Time.deltaTime;
                transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("attack", false);
                transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("idle", false);
                transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("run", true);
                transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("dead", false);
            }
            else
            {
                transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("attack", true);
                transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("idle", false);
                transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("run", false);
                transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("dead", false);
            }
        }
        else
        {
            if (!attack)
            {
                // Same wander-and-rest cycle as in Humans, but NewPosAfterDelay also replaces
                // newPosit every 1.5 s, so the knight may change target mid-walk.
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
                    Debug.Log(transform.GetChild(0).gameObject.name);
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
                if (secondTimer < 0)
                    walked = true;

                if (!walked)
                    secondTimer -= Time.deltaTime;
            }
        }
    }
}
