/*
 * Keeps an edge-of-screen marker for every object tagged "Human" at start. Start creates one
 * randomly coloured UI image per human under the canvas. Each frame, Update drops the markers of
 * destroyed humans and repositions the rest. A marker is hidden while its human is inside the
 * viewport, and otherwise shown pinned to the nearest screen edge in the human's direction.
 */
using UnityEngine;
using System.Collections.Generic;

public class HumanWayMarks : MonoBehaviour
{
    public GameObject canvas;
    public GameObject humanMark;
    private Rect canvasRect;
    private List<Mark> HumanMarks = new List<Mark>();

    /// <summary>
    /// Pairs one tracked human with its UI marker image.
    /// </summary>
    private class Mark
    {
        public GameObject target;
        public GameObject mark;

        /// <summary>
        /// Viewport coordinates run from 0 to 1 across the screen.
        /// </summary>
        public void Update(Rect rect)
        {
            Vector3 screenPos = Camera.main.WorldToViewportPoint(target.transform.position);
            // Points behind the camera come back mirrored. Mirroring x and y back about the centre
            // puts the mark on the side the target is actually on.
            if (screenPos.z < 0)
            {
                screenPos.x = 1 - screenPos.x;
                screenPos.y = 1 - screenPos.y;
            }


            Color col = mark.GetComponent<UnityEngine.UI.Image>().color;

            // Only the alpha changes here, so each marker keeps its random colour.
            if (screenPos.x < 1 && screenPos.x > 0 && screenPos.y < 1 && screenPos.y > 0)
            {
                mark.GetComponent<UnityEngine.UI.Image>().color = new Color(col.r, col.g, col.b, 0);
            }
            else
            {
                mark.GetComponent<UnityEngine.UI.Image>().color = new Color(col.r, col.g, col.b, 1);
            }

            Vector3 clampedPos = new Vector3(Mathf.Clamp(screenPos.x, 0, 1), Mathf.Clamp(screenPos.y, 0, 1), 0f);

            // This converts the clamped viewport point to pixels measured from the screen centre.
            // On a 1920-wide screen, x = 1 gives 1920 - 960 = 960, the right edge.
            Vector3 screen = new Vector3(
                    clampedPos.x * Screen.width - Screen.width / 2, clampedPos.y * Screen.height - Screen.height / 2, 0);
            
            mark.transform.localPosition = new Vector3(screen.x, screen.y);
        }

    }

    // Use this for initialization
    void Start()
    {
        // Humans that appear after Start get no marker.
        GameObject[] hums = GameObject.FindGameObjectsWithTag("Human");
        for (int i = 0; i < hums.Length; i++)
        {
            Mark mark = new Mark();
            mark.mark = Instantiate(humanMark);
            mark.mark.transform.parent = canvas.transform;
            mark.mark.transform.localPosition = new Vector3();
            mark.target = hums[i];
            mark.mark.GetComponent<UnityEngine.UI.Image>().color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
            HumanMarks.Add(mark);
        }
        canvasRect = canvas.GetComponent<RectTransform>().rect;
    }

    // Update is called once per frame
    void Update()
    {
        //Go over all marks, if targets dont exist, destroy mark
        for (int i = HumanMarks.Count - 1; i >= 0; i--)
        {
            // A destroyed GameObject compares equal to null in Unity, so its marker is removed
            // too.
            if (HumanMarks[i].target == null)
            {
                Destroy(HumanMarks[i].mark);
                HumanMarks.RemoveAt(i);
                continue;
            }
            HumanMarks[i].Update(canvasRect);
        }
    }
}
