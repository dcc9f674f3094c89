using UnityEngine;

public class CamShaking : MonoBehaviour
{
    public void Start()
    {
        position = this.transform.localPosition;
    }
    Vector3 position;

    private float delta = -1f;

    // Update is called once per frame
    void Update()
    {
        if (delta > 0f)
        {
            // The offsets are only positive, 0 to 0.5 on x and y, around the position taken at
            // Start.
            this.transform.localPosition = position + new Vector3(Random.Range(0f, 0.5f), Random.Range(0f, 0.5f), 0f);
            delta -= Time.deltaTime;
            if (delta <= 0f)
                this.transform.localPosition = position;
        }
    }

    public void Shake()
    {
        // A shake lasts 0.2 seconds of frames, and the camera then goes back to its place.
        delta = 0.2f;
    }
}
