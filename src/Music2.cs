using UnityEngine;

public class Music2 : MonoBehaviour {

    public AudioClip ac2 = null;
    /// <summary>
    /// Plays on the parent's AudioSource and keeps whatever volume that source already has.
    /// </summary>
    public void A2()
    {
        transform.parent.gameObject.GetComponent<AudioSource>().clip = ac2;
        transform.parent.gameObject.GetComponent<AudioSource>().Play();
    }
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
