/*
 * Shows one UI indicator for each object tagged "Knight" at start and removes one for each call to
 * RemoveIndicator. Start builds all indicators in a row along the top of the canvas, keeping them
 * in a stack. RemoveIndicator destroys the newest one, and when none are left it shows the lose
 * panel and calls the player's Cry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AlliesIndicator : MonoBehaviour
{
    public GameObject prefab;

    public RectTransform canvas;

    private Rect rect;

    /// <summary>
    /// The last indicator pushed sits furthest left, so removals go from left to right.
    /// </summary>
    private Stack<GameObject> indicators = new Stack<GameObject>();

    public PlayerController player;

    public GameObject loosePanel;

	// Use this for initialization
	void Start ()
    {
        GameObject [] kn = GameObject.FindGameObjectsWithTag("Knight");
        rect = canvas.rect;
        for (int i = 0; i < kn.Length; i++)
        {
            indicators.Push(GenerateNewIndicator(i));
        }
        

    }

    GameObject GenerateNewIndicator(int i)
    {
        GameObject indicator = Instantiate(prefab);
        indicator.transform.parent = canvas;
        indicator.GetComponent<RectTransform>().pivot = new Vector3(1f, 1f);
        // With the pivot at the top-right corner, the indicators run leftwards 50 units apart: i =
        // 0 sits at xMax and i = 2 sits at xMax - 100.
        indicator.transform.localPosition = new Vector3(rect.xMax - i * 50f, rect.yMax);
        return indicator;
    }

	// Update is called once per frame
	void Update ()
    {
	}

    public void RemoveIndicator()
    {
        // Pop throws if this is called more times than there were knights at start.
        Destroy(indicators.Pop());
        if (indicators.Count < 1)
        {
            loosePanel.SetActive(true);
            player.Cry();
        }
    }
}
