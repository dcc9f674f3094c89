/*
 * Lets the mouse drag this object across a horizontal plane while a line is drawn from the object
 * to the cursor point. OnMouseDown records the screen depth that OnMouseDrag needs to turn the
 * cursor into a world point. OnMouseDrag eases the object toward that point and turns it to face
 * it. OnMouseUp collapses the line.
 */
using UnityEngine;

public class PersonageController : MonoBehaviour
{

    private Vector3 screenPoint;
    private Vector3 offset;
    public LineRenderer linerederer;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnMouseDown()
    {
        screenPoint = Camera.main.WorldToScreenPoint(transform.position);
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
    }

    void OnMouseUp()
    {
        // Putting both ends on the object gives the line zero length.
        linerederer.SetPosition(0, transform.position);
        linerederer.SetPosition(1, transform.position);
    }

    void OnMouseDrag()
    {
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint);
        // Pinning y to the current height keeps the drag on a horizontal plane.
        curPosition.y = transform.position.y;
        // The object moves 5% of the remaining gap each frame, so a 10-unit gap shrinks by 0.5
        // this frame; the speed depends on frame rate.
        transform.position = Vector3.Lerp(transform.position, curPosition, 0.05f);
        linerederer.SetPosition(0, transform.position);
        linerederer.SetPosition(1, curPosition);

        transform.LookAt(curPosition);
    }

}
