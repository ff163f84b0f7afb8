/*
 * Runs a splash sequence by fading this object's Image: a fade in reveals the logo panel, which
 * holds 3 s, then a fade out swaps to the cover panel, which fades in, holds 5 s and fades out
 * before GameScene loads. Alpha moves 0.005 per frame, so each fade takes 200 frames, about 3.3 s
 * at 60 fps, and its length follows the frame rate.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class fadeCopertina : MonoBehaviour {

    private float time;
    private Color fadeColor;
    private bool fadeIn;
    private bool fadeOut;
    private bool logoShowedYet;
	private bool showTime;
   
    public GameObject panelLogo;
    public GameObject panelCopertina;

    private bool showinglogo;

    // Use this for initialization
    void Start ()
    {
        time = 0.0f;
        fadeColor = Color.black;
        logoShowedYet = false;
        showinglogo = false;
    }
	
	// Update is called once per frame
	void Update ()
    {

        // showinglogo latches on the first Update, so the logo fade in starts only once.
        if(!showinglogo)
        {
            showLogo();
        }
		if(fadeIn)
        {
           
            if(fadeColor.a >0.0f)
            {
                fadeColor.a -= 0.005f;
            }
            else
            {
                fadeIn = false;
                time = 0.0f;
				showTime = true;
            }
        }
        if(fadeOut)
        {
            if(fadeColor.a <1.0f)
            {
                fadeColor.a += 0.005f;
            }
            else
            {
                fadeOut = false;
                // logoShowedYet picks how a finished fade out ends: the first one swaps panels and
                // fades in again, the second loads the scene.
                if(!logoShowedYet)
                {
                    logoShowedYet = true;
                    panelLogo.SetActive(false);
                    panelCopertina.SetActive(true);
                    showCopertina();
                }
                else
                {
                    SceneManager.LoadScene("GameScene");

                }
               
            }
        }

        if(showTime)
        {
            time += Time.deltaTime;

            if(!logoShowedYet)
            {
                if (time > 3.0f)
                {
                    fadeOut = true;
                    showTime = false;
                }

            }
            else
            {
                if (time > 5.0f)
                {
                    fadeOut = true;
                    showTime = false;
                }
            }
        }

        // The colour is written every frame, so the image always shows the current alpha.
        gameObject.GetComponent<Image>().color = fadeColor;
    }

    void showLogo()
    {
        showinglogo = true;
        fadeIn = true;
    }

    void showCopertina()
    {
        fadeIn = true;
    }
}
