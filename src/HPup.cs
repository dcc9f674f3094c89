/*
 * Holds hit points on a unit's first child and deals damage for the unit it belongs to, based on
 * the parent's tag. Start sets HP from the tag ("Warrior", "Knight" or "Human"). Kick takes a
 * random amount in the range [damageMin, damageMax] from the HP of the unit's current target: a
 * warrior's player, a knight's enemy or a human's player. In each case that target's HPup is read
 * from its own first child. Update flags the parent's Warriors, Knights or Humans component as
 * dead once HP falls below zero.
 */
using UnityEngine;

public class HPup : MonoBehaviour
{
    public float HP;


    /// <summary>
    /// Starting HP by parent tag: h for "Human", w for "Warrior", k for "Knight".
    /// </summary>
    public float maxHPh = 50;
    public float maxHPw = 100;
    public float maxHPk = 200;

    public float damageMin = 10f;
    public float damageMax = 20f;



    public void Kick()
    {
        //if kicked Warrior
        if (this.transform.parent.tag == "Warrior")
        {
            // A warrior with no Warriors component or no player deals no damage.
            if (this.transform.parent.gameObject.GetComponent<Warriors>() != null)
                if (this.transform.parent.gameObject.GetComponent<Warriors>().player != null)
                {
                    //Get script HPup of player and decrease HP
                    HPup hpp = this.transform.parent.gameObject.GetComponent<Warriors>().player.GetChild(0).gameObject.GetComponent<HPup>();
                    if(hpp != null)
                        hpp.HP -= Random.RandomRange(damageMin, damageMax);
                }
        }

        //if kicked Knight
        if (this.transform.parent.tag == "Knight")
        {
            if (this.transform.parent.gameObject.GetComponent<Knights>() != null)
            {
                if (this.transform.parent.gameObject.GetComponent<Knights>().enemy != null)
                {
                    HPup hpp = this.transform.parent.gameObject.GetComponent<Knights>().enemy.GetChild(0).gameObject.GetComponent<HPup>();
                    // Unlike the warrior branch, this assumes the enemy's first child has an HPup.
                    hpp.HP -= Random.RandomRange(damageMin, damageMax);
                }
                //if no enemy change enemy for Knight
                else if (this.transform.parent.gameObject.GetComponent<Knights>().theyKick.Count > 0)
                {
                    // With no enemy, this kick picks the first attacker from theyKick and deals no
                    // damage. The next Kick hits it.
                    this.transform.parent.gameObject.GetComponent<Knights>().enemy = this.transform.parent.gameObject.GetComponent<Knights>().theyKick[0];
                }
                else
                {
                    // With no enemy and no attackers, the knight stops attacking.
                    this.transform.parent.gameObject.GetComponent<Knights>().enemy = null;
                    this.transform.parent.gameObject.GetComponent<Knights>().attack = false;
                }
            }
        }

        //if kicked Human
        if (this.transform.parent.tag == "Human")
        {
            if (this.transform.parent.gameObject.GetComponent<Humans>() != null)
            {
                // This assumes the human's player is set and that its first child has an HPup.
                HPup hpp = this.transform.parent.gameObject.GetComponent<Humans>().player.GetChild(0).gameObject.GetComponent<HPup>();
                hpp.HP -= Random.RandomRange(damageMin, damageMax);
            }
        }
    }
    // Use this for initialization
    void Start ()
    {
        // A parent with any other tag leaves HP at its serialized value.
        if (this.transform.parent.tag == "Warrior")
        {
            HP = maxHPw;
        }
        if (this.transform.parent.tag == "Knight")
        {
            HP = maxHPk;
        }
        if (this.transform.parent.tag == "Human")
        {
            HP = maxHPh;
        }
    }

    // Update is called once per frame
    void Update()
    {
        //if someone dies
        if (HP < 0)
        {
            
            if (this.transform.parent.tag == "Warrior")
            {
                Warriors war = this.transform.parent.gameObject.GetComponent<Warriors>();
                if (war != null)
                {
                    war.dead = true;
                }
            }
            if (this.transform.parent.tag == "Knight")
            {
                Knights knight = this.transform.parent.gameObject.GetComponent<Knights>();
                if (knight != null)
                {
                    knight.dead = true;
                }
            }

            if (this.transform.parent.tag == "Human")
            {
                Humans human = this.transform.parent.gameObject.GetComponent<Humans>();
                if (human != null)
                {
                    human.dead = true;
                }
            }
        }
    }
}
