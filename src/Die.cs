/*
 * Runs once, when this component starts on a dying unit. A dying warrior is removed from every
 * knight's theyKick list, and each such knight is moved on to its next attacker or stopped. A
 * dying knight hands each of its attackers to a randomly chosen living knight, both as the
 * warrior's player and in that knight's list. In every case the child's Animator is switched to
 * the dead state.
 */
using UnityEngine;

public class Die : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        //If someone dies
        if(this.gameObject.tag == "Warrior")
        {
            //AI
            //Remove this warrior from the attackers of every knight
            GameObject[] gos = GameObject.FindGameObjectsWithTag("Knight");
            
            // A knight without a Knights component is skipped.
            foreach (GameObject go in gos)
            {
                Debug.Log("Yay");
                if (go.GetComponent<Knights>() == null)
                    continue;
                if (go.GetComponent<Knights>().theyKick.Contains(this.transform))
                {
                    Debug.Log("why?");
                    System.Collections.Generic.List<Transform> tr = go.GetComponent<Knights>().theyKick;
                    tr.Remove(this.transform);

                    // The next attacker in the list becomes the knight's enemy. With none left,
                    // the knight stops attacking.
                    if(tr.Count != 0)
                        go.GetComponent<Knights>().enemy = tr[0];
                    else
                    {
                        go.GetComponent<Knights>().enemy = null;
                        go.GetComponent<Knights>().attack = false;
                    }
                    // The warrior is retagged only if at least one knight listed it.
                    this.tag = "Dead";
                }
            }
        }
        if (this.gameObject.tag == "Knight")
        {
            // Retagging first keeps this knight out of the FindGameObjectsWithTag result below, so
            // attackers are never handed back to it.
            this.gameObject.tag = "Dead";
            //AI
            //Change for all Warriors parameter player to random Knight
            Transform[] trs = this.gameObject.GetComponent<Knights>().theyKick.ToArray();

            GameObject[] knights = GameObject.FindGameObjectsWithTag("Knight");


            foreach (Transform t in trs)
            {
                // This is computed before the length check. With no knights left, each attacker is
                // simply skipped.
                int random = Random.Range(0, knights.Length);

                if (knights.Length == 0)
                    continue;
                if (t.gameObject.GetComponent<Warriors>() != null)
                {
                    t.gameObject.GetComponent<Warriors>().player = knights[random].transform;
                }
                if (knights[random].GetComponent<Knights>() == null)
                    continue;
                knights[random].GetComponent<Knights>().theyKick.Add(t);
            }

        }
        // The Animator is expected on the first child. All other state flags are cleared so that
        // only "dead" stays set.
        this.transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("attack", false);
        this.transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("idle", false);
        this.transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("run", false);
        this.transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("dead", true);
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
