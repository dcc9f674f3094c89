/*
 * Plays one of two assigned clips at a shared volume through an AudioSource that Start attaches to
 * this object. A1 and A2 differ only in which clip they load, and both need Start to have run
 * first so the AudioSource exists.
 */
using UnityEngine;

public class Music : MonoBehaviour
{
    public AudioClip ac1 = null;
    public AudioClip ac2 = null;
    public float vol = 1f;

    public void A1()
    {
        gameObject.GetComponent<AudioSource>().clip = ac1;
        gameObject.GetComponent<AudioSource>().volume = vol;
        gameObject.GetComponent<AudioSource>().Play();
    }
    public void A2()
    {
        gameObject.GetComponent<AudioSource>().clip = ac2;
        gameObject.GetComponent<AudioSource>().volume = vol;
        gameObject.GetComponent<AudioSource>().Play();
    }
    void Start()
    {
        gameObject.AddComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
