/*
 * While this object stays in a trigger tagged Hole and its PickUp has CanPickUp false and
 * IsDragging true, it destroys its fourth child, hides the hole, sets CanPickUp back to true, adds
 * one to ScoreText and plays a clip.
 */
using UnityEngine;
using UnityEngine.UI;

public class Drop : MonoBehaviour {

    public Text ScoreText;

    private PickUp pickUp;

    public AudioClip clip;
	AudioSource source;

    // Use this for initialization
    void Start ()
    {
        ScoreText.text = "0";
		source = transform.GetComponent<AudioSource> ();
    }


    private void OnTriggerStay(Collider other)
    {
        if(other.gameObject.tag == "Hole")
        {
            if (!GetComponent<PickUp>().CanPickUp)
            {
                pickUp = GetComponent<PickUp>();
                DropDown(other.gameObject);
            }
        }
    }

    void DropDown(GameObject hole)
    {
        if(!pickUp.CanPickUp && pickUp.IsDragging)
        {
            if (transform.GetChild(3) != null)
            {
                Destroy(transform.GetChild(3).gameObject);

                hole.SetActive(false);

                pickUp.CanPickUp = true;

                // The score is kept only as the label text, which Start sets to 0 so Parse
                // succeeds.
                int score = int.Parse(ScoreText.text);

                Debug.Log(score);
                score++;


                ScoreText.text = score.ToString();
				source.PlayOneShot (clip);
            }
        } 
    }
}
