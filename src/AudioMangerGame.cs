using UnityEngine;

public class AudioMangerGame : MonoBehaviour
{

    AudioSource source;
    bool startLevelSound;

    /// <summary>
    /// This only sets the flag; nothing in this class clears it.
    /// </summary>
    public bool SetStartLevelSound
    {
        set { this.startLevelSound = value; }
    }

	// Use this for initialization
	void Start ()
    {
        source = transform.GetComponent<AudioSource>();
        startLevelSound = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
		// While the flag is true, Play is called every frame, which restarts the clip each frame.
		if(startLevelSound)
        {
            source.Play();
        }
	}
}
