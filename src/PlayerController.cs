/*
 * Moves a creature toward clicked points or objects inside the rectangle set by botBound and
 * topBound, with an optional faster jump, and swallows Warrior- or Human-tagged targets. Each
 * frame Update clamps the destination and handles clicks through GetClickedObject, which also
 * writes the destination from the ray hit. It then steps and turns the body toward that
 * destination. Near an edible target, TryToEatTarget parents it to hand. Update then pulls it into
 * place, freezes and fires Attack, and StopEating later destroys it and unfreezes. Cry freezes the
 * creature for its death animation.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public GameObject target;
    public CamShaking camShaking;

    public float velocity = 10f;
    public GameObject positionCursor;

    private Vector3 movingPosition;

    /// <summary>
    /// Marker position before the latest click; it is compared with the new hit point to detect a
    /// repeated click.
    /// </summary>
    private Vector3 lastPosition = Vector3.zero;

    private Rigidbody rigidbody;

    public PowerKick powerKick;

    private float deltaClick;
    private bool mouseDown;

    private bool jump; //прыжок - true
    private bool eating;//едим - true

    private bool freeze;//во время поедания или смерти

    public Transform botBound;//действия ограничены прямоугольнеком
    public Transform topBound;//действия ограничены прямоугольнеком

    public Transform hand;//положение взятого в рот

    private Vector3 posInHand = new Vector3(-0.277f, 0.094f, -0.067f);//где сиидт в рте
    private Quaternion rotationInHand = Quaternion.Euler(0f, 0f, 104f);//поворот взятого в рте

    // Use this for initialization

    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
    }

    public void ShakeCam()
    {
        camShaking.Shake();
    }

    public void Kick()
    {
        powerKick.Kick();
    }
    // Update is called once per frame
    void Update()
    {
        // Clamping runs before the freeze check, so the destination stays inside the rectangle
        // even while frozen; botBound must be the low x/z corner and topBound the high one.
        movingPosition.x = Mathf.Clamp(movingPosition.x, botBound.position.x, topBound.position.x);
        movingPosition.z = Mathf.Clamp(movingPosition.z, botBound.position.z, topBound.position.z);

        if (freeze)
        {
            return;
        }

        //если есть цель, то есть или нет
        if (eating)
        {
            // Each frame closes 10% of the remaining local gap, so a gap of 1 unit takes about 29
            // frames to fall below 0.05 (0.9^29 ≈ 0.047).
            target.transform.localPosition = Vector3.Lerp(target.transform.localPosition, posInHand, 0.1f);//летит в пасть

            if ((target.transform.localPosition - posInHand).magnitude < 0.05f)
            {
                eating = false;
                // Freeze halts Update until StopEating clears it, and resetting the destination to
                // the current spot stops the body from walking off afterwards.
                freeze = true;
                mouseDown = false;
                GetComponent<Animator>().SetTrigger("Attack");
                movingPosition = transform.position;
            }
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // GetClickedObject also overwrites movingPosition with the hit point, so the distance
            // check below compares the old marker spot with the new click.
            target = GetClickedObject();
            lastPosition = positionCursor.transform.position;
            movingPosition.y = positionCursor.transform.position.y;
            mouseDown = true;

            // y is set to the marker's height first, so only horizontal distance counts. For
            // example, a marker at (0,0,0) and a hit at (1,0,0.5) gives 1.12 < 1.5 and toggles
            // jump, while a hit 2 units away turns the marker white and leaves jump unchanged.
            if ((lastPosition - movingPosition).magnitude < 1.5f)//если это повторное нажатие на точку, которая приближает проыжок
            {
                if (jump)//хотите прыгнуть, нажмите ещё раз
                {
                    positionCursor.GetComponent<SpriteRenderer>().color = Color.white;
                    jump = false;
                }
                else
                {
                    positionCursor.GetComponent<SpriteRenderer>().color = Color.red;
                    jump = true;
                }
            }
            else
            {
                positionCursor.GetComponent<SpriteRenderer>().color = Color.white;
            }

            positionCursor.transform.position = movingPosition;
        }

        deltaClick += Time.deltaTime;

        if (Input.GetMouseButtonUp(0))
        {
            mouseDown = false;
        }

        if (mouseDown)
        {
            // While the button is held, the destination follows the cursor every frame, at the
            // body's height and clamped to the rectangle.
            target = GetClickedObject();

            lastPosition = positionCursor.transform.position;
            movingPosition.y = transform.position.y;
            movingPosition.x = Mathf.Clamp(movingPosition.x, botBound.position.x, topBound.position.x);
            movingPosition.z = Mathf.Clamp(movingPosition.z, botBound.position.z, topBound.position.z);
        }


        if (target != null)
        {
            float distance = (transform.position - movingPosition).magnitude;

            // The jump animation starts only within 2.5 units of the destination, and jump is
            // cleared so it fires once per request.
            if ((distance < 2.5f) && jump)//если хочется прыгнуть и до цели близко
            {
                GetComponent<Animator>().SetTrigger("Jump");
                jump = false;
            }


            if (distance < 0.1f)
            {
                GetComponent<Animator>().SetTrigger("Idle");
                jump = false;//подачу на прыжок сброшу
            }
            else//большое отклонение
            {
                GetComponent<Animator>().SetTrigger("Run");
                if (jump)
                {
                      // Steps are velocity units per frame, not scaled by time, and end at the destination.
                      transform.position += (movingPosition - transform.position).normalized * Mathf.Min(velocity * 1.5f, distance);
                }
                else
                {
                    // Walking steps up to velocity and jumping up to 1.5 × velocity, so with
                    // velocity 10 and 4 units left, either step lands exactly on the destination.
                    transform.position += (movingPosition - transform.position).normalized * Mathf.Min(velocity, distance);
                }
            }

            // StopEating sets the target to this object, and a Player-tagged target skips eating,
            // chasing and turning.
            if (target.tag == "Player")
            {
                return;
            }

            // Within 1 unit the creature tries to eat the target; tags other than Warrior and
            // Human leave it unchanged.
            if ((transform.position - target.transform.position).magnitude < 1f)
            {
                TryToEatTarget();
            }

            // A target that is not ground is chased: the destination follows its current position
            // each frame.
            if (target.tag != "Ground")
            {
                movingPosition = target.transform.position;
            }

            // Clicking a wall cancels the move by clearing the target and fixing the destination
            // at the current spot.
            if (target.tag == "Wall")
            {
                GetComponent<Animator>().SetTrigger("Idle");
                Debug.Log("Wall");
                target = null;
                movingPosition = transform.position;
            }


            movingPosition.y = transform.position.y;
            Vector3 direction = (movingPosition - transform.position).normalized;
            // The zero check skips LookRotation once the body already stands on the destination;
            // otherwise the body turns 10% toward the heading each frame.
            if (direction != Vector3.zero)
            {
                Quaternion lookRotation = Quaternion.LookRotation(direction);
                transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, 0.1f);
            }
        }
    }

    public GameObject GetClickedObject()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        Physics.Raycast(ray, out hit);
        // The hit point is written even when nothing is hit, and the null return then tells Update
        // there is no target.
        movingPosition = hit.point;

        if (hit.collider == null)
        {
            return null;
        }

        return hit.collider.gameObject;

    }

    public void JumpEnded()
    {
        jump = false;
    }

    public void TryToEatTarget()
    {
        bool check = false;
        if (target.tag == "Warrior")
        {
            check = true;
        }
        else if (target.tag == "Human")
        {
            check = true;
        }



        if (check)
        {
            // A target can carry Warriors, Humans or both; each gets its dead flag set, and the
            // animator on its first child is switched off so it stops animating in the mouth.
            if (target.GetComponent<Warriors>() != null)
            {
                target.GetComponent<Warriors>().dead = true;
                Animator anim = target.transform.GetChild(0).gameObject.GetComponent<Animator>();
                anim.enabled = false;
            }


            if (target.GetComponent<Humans>() != null)
            {
                target.GetComponent<Humans>().dead = true;
                Animator anim = target.transform.GetChild(0).gameObject.GetComponent<Animator>();
                anim.enabled = false;
            }

            // Removing the Rigidbody stops physics from moving the body once it is parented to
            // hand; its local position is then pulled in by Update.
            Destroy(target.GetComponent<Rigidbody>());
            target.transform.parent = hand;
            target.transform.localRotation = rotationInHand;
            eating = true;
        }
    }

    public void StopEating()
    {
        freeze = false;
        mouseDown = false;
        // Pointing target at this object instead of null keeps Update's movement branch running
        // toward the reset destination.
        Destroy(target);
        Debug.Log("StopEating");
        target = gameObject;
        movingPosition = transform.position;
    }

    public void EndJump()
    {
        positionCursor.GetComponent<SpriteRenderer>().color = Color.white;
        // Moving the marker 100 units away means the next click near the old point is not read as
        // a repeat, because lastPosition is taken from the marker.
        positionCursor.transform.position += new Vector3(100, 0, 0);
        jump = false;
    }

    public void Cry()
    {
        // Freeze stays set here; in this class only StopEating clears it.
        GetComponent<Animator>().SetTrigger("Dead");
        freeze = true;
    }
}
