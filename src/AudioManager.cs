/*
 * Each press of the 2 key plays Clips[0] as a one-shot on this object's AudioSource, which Start
 * looks up.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour {

    public AudioClip[] Clips;
    AudioSource source;

	// Use this for initialization
	void Start () {

        source = transform.GetComponent<AudioSource>();
		
	}
	
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Alpha2))
        {
            source.PlayOneShot(Clips[0]);
        }
    }
}
