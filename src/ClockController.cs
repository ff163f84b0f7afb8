/*
 * Drives the clock-face menu: public methods switch menu states, and Update moves the camera from
 * the clock view to the game view or to the skin view. OpenClock plays the Open animation,
 * silences the menu music and starts the level music. After the animator leaves its transition,
 * the camera glides for about two seconds, then the spawner is enabled and ui.StartGame is set. An
 * open tutorial opens the clock by itself after three seconds, and the credits methods only swap
 * panels and pages.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ClockController : MonoBehaviour {

	public Animator anim;

	public Transform Camera, visualeOrologio, visualeGioco, visualeSkin;

    /// <summary>
    /// Progress from 0 to just over 1 of the running camera move; OpenClock and GoToMenuSkin reset
    /// it, and both moves in Update read it.
    /// </summary>
    float fraction;

    bool isOpen = false;
    bool skinMenuOn;

    public GameObject Button;

    public GameObject spawnMng;

    public GameObject skinMenu;

    public GameObject model;

    public GameObject MenuOrologio;

    public GameObject CreditsPanel;

    public GameObject Image1;

    public GameObject Image2;

    public GameObject TutorialPanel;

    public UiController ui;

    Quaternion startRotation;

	public AudioSource MenuSource; 
    public AudioSource LevelSource;

    bool tutorialOn = false;

    float counterForEsceTutorial; // calcola quanto tempo dura un animazione
    float timeForShowTutorial; // valore massimo per l'animazione

    // Use this for initialization
    void Start ()
    {
        Camera.position = visualeOrologio.position;
        fraction = 0;
        isOpen = false;
        spawnMng.SetActive(false);
        startRotation = Camera.rotation;
        skinMenuOn = false;
        CreditsPanel.SetActive(false);
        TutorialPanel.SetActive(false);

        tutorialOn = false;
        // The countdown starts full, so an opened tutorial stays up for three seconds before the
        // clock opens.
        timeForShowTutorial = 3;
        counterForEsceTutorial = timeForShowTutorial;
    }

    public void QuitGame() {
        Application.Quit();
     }

    public void OpenTutorial()
    {
        TutorialPanel.SetActive(true);
        Button.SetActive(false);
        tutorialOn = true;
    }
	
	public void OpenClock()
    {
        model.SetActive(false);
        anim.SetBool("Open",true);
        isOpen = true;
        Button.SetActive(false);
		MenuSource.volume = 0f;
        LevelSource.volume = 1f;
        LevelSource.Play ();
        fraction = 0;
        TutorialPanel.SetActive(false);
    }

    public void GoToMenuSkin()
    {
        Button.SetActive(false);
        skinMenuOn = true;
        fraction = 0;
    }

    public void GotoCreditsPanel()
    {
        MenuOrologio.SetActive(false);
        CreditsPanel.SetActive(true);
        Image2.SetActive(false);
        Image1.SetActive(true);
    }

    public void GoBackCreditsPanel()
    {
        CreditsPanel.SetActive(false);
        MenuOrologio.SetActive(true);
        Image1.SetActive(false);
        Image2.SetActive(false);
    }

    public void GotoSecondPageCredits()
    {
        Image1.SetActive(false);
        Image2.SetActive(true);
    }

    private void EscapeToTutorial()
    {
        if(tutorialOn)
        {
            // Counts down only while the tutorial is open; at zero it opens the clock as the
            // button would and refills the countdown for a later opening.
            counterForEsceTutorial -= Time.deltaTime;
            if(counterForEsceTutorial <= 0)
            {
                OpenClock();
                counterForEsceTutorial = timeForShowTutorial;
                tutorialOn = false;
            }

        }
    }
    // Update is called once per frame
    void Update ()
    {
        EscapeToTutorial();

        if (isOpen)
        {
            if (!anim.IsInTransition(0))
            {
                // fraction gains 0.5 per second, about 0.0083 a frame at 60 fps, and passes 1
                // after roughly 2 s; the else branch then runs once, since it clears isOpen.
                if (fraction <= 1)
                {
                    fraction += Time.deltaTime * 0.5f;
                    Camera.position = Vector3.Lerp(visualeOrologio.position, visualeGioco.position, fraction);
                    
                }
                else
                {
                    isOpen = false;
                    spawnMng.SetActive(true);
                    ui.StartGame = true;
                }

            }
        }
        if(skinMenuOn)
        {
            // This move does not wait for the animator, also slerps the rotation, and re-shows the
            // model if it is hidden.
            if (fraction <= 1)
            {
                if (model.activeSelf == false)
                    model.SetActive(true);
                fraction += Time.deltaTime * 0.5f;
                Camera.position = Vector3.Lerp(visualeOrologio.position,visualeSkin.position,fraction);
                Camera.rotation = Quaternion.Slerp(visualeOrologio.rotation, visualeSkin.rotation,fraction);
                Debug.Log(fraction);
            }
            else
            {
                skinMenu.SetActive(true);
                skinMenuOn = false;
            }

        }
    }
}
