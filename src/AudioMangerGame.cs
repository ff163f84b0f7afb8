using UnityEngine;

public class AudioMangerGame : MonoBehaviour
{

    AudioSource source;
    bool startLevelSound;

    /// <summary>
    /// This only sets the flag; Update starts the sound once and clears it.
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
		// Play once and clear the flag, so the clip plays through.
		if(startLevelSound)
        {
            source.Play();
            startLevelSound = false;
        }
	}
}
