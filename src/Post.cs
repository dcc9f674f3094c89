/*
 * Every time seconds, rebalances attackers among Knight-tagged objects. It finds the knight with
 * the fewest entries in theyKick (q1) and the one with the most (q2), then moves q2's last
 * attacker to q1. Update counts timer down and calls newEnemies once the timer drops below zero.
 * If no found object has a Knights component, both counts stay at their sentinels, and their
 * difference is negative, so nothing moves.
 */
using UnityEngine;
using System.Collections.Generic;

public class Post : MonoBehaviour
{

    private GameObject[] knights;
    public Transform[] targets;

    public float timer;
    public float time = 1f;//о проверке мест атаки
    public Transform q1;
    public Transform q2;//1 группа имеет мало, 2 - много
    public float range;

    public bool postMoved = true;//post has changed position
    public float speed = 1f;//speed of searching
    public float rotationSpeed = 1f;
    public Vector3[] posotions;//coordinates of points, where human can attack the post
    public GameObject[] allsInHere;
    public float attackRangeMax = 1f;

    void newEnemies()
    {
        GameObject[] kn = GameObject.FindGameObjectsWithTag("Knight");

        if (kn.Length == 0)
        {
            return;
        }


        q1 = null;
        q2 = null;

        // Sentinels make the first knight with Knights both q1 and q2; strict comparisons then
        // keep the earliest knight on ties.
        int q1cnt = 999999999;
        int q2cnt = -1;

        foreach (GameObject h in kn)
        {
            Transform knight = h.transform;

            Knights k = knight.gameObject.GetComponent<Knights>();
            if (k == null)
                continue;

            if (k.theyKick.Count < q1cnt)
            {
                q1 = knight;
                q1cnt = k.theyKick.Count;
            }

            if (k.theyKick.Count > q2cnt)
            {
                q2 = knight;
                q2cnt = k.theyKick.Count;
            }
        }

        // Counts 1 and 4 (gap 3) take this branch, counts 0 and 1 take the next one, and counts 2
        // and 3 change nothing.
        if (q2cnt - q1cnt > 1)
        {
            Transform enemy = q2.gameObject.GetComponent<Knights>().theyKick[q2.gameObject.GetComponent<Knights>().theyKick.Count - 1];

            q2.gameObject.GetComponent<Knights>().theyKick.Remove(enemy);

            // A knight that had no attackers is given the moved one as its enemy and set to attack
            // at once.
            if (q1.gameObject.GetComponent<Knights>().theyKick.Count == 0 && q2 != null)
            {
                q1.gameObject.GetComponent<Knights>().enemy = enemy;
                q1.gameObject.GetComponent<Knights>().attack = true;
            }

            // In this branch the attacker is added to q1's list only if it has Warriors, whose
            // player then points at q1; the next branch adds it without that check.
            if (enemy != null && enemy.GetComponent<Warriors>() != null)
            {
                enemy.GetComponent<Warriors>().player = q1;
                q1.gameObject.GetComponent<Knights>().theyKick.Add(enemy);
            }

        }

        // Counts are not refreshed after the first move, so only one of the two blocks runs.
        else if (q2cnt - q1cnt > 0 && q1cnt == 0)//одна из групп пустая, надо перечислить 1 из группы q2 к q1
        {
            Transform enemy = q2.gameObject.GetComponent<Knights>().theyKick[q2.gameObject.GetComponent<Knights>().theyKick.Count - 1];

            q2.gameObject.GetComponent<Knights>().theyKick.Remove(enemy);

            if (q1.gameObject.GetComponent<Knights>().theyKick.Count == 0 && q2 != null)
            {
                q1.gameObject.GetComponent<Knights>().enemy = enemy;
                q1.gameObject.GetComponent<Knights>().attack = true;
            }

            if (q1.gameObject.GetComponent<Knights>() != null)
                q1.gameObject.GetComponent<Knights>().theyKick.Add(enemy);
        }

    }

    void Start()
    {
        timer = time;
    }

    // Update is called once per frame
    void Update()
    {
        if (timer < 0)
        {
            // With time = 1, newEnemies runs roughly once a second, starting about a second after
            // Start.
            timer = time;

            newEnemies();
        }
        timer -= Time.deltaTime;
    }
}
