/*
 * Same scheme as MoveBlue for the first player, with Horizontal1, Vertical1, Push1 and Pull1,
 * acting on the hand tagged corta. Update builds a normalized velocity and facing from the axes;
 * FixedUpdate writes it to the Rigidbody each physics step. Touching corta while moving, push
 * turns it in direction -1 at 18 degrees per second, blocked when its IsTooNear is set, and pull
 * turns it in direction +1 at 22, both slowing the player to speed 100; leaving the trigger
 * restores 300.
 */
using UnityEngine;

public class MoveRed : MonoBehaviour
{
    public Animator animator;
    public string ParamNameH;
    public string ParamNameV;
    public float HSpeed;
    public float VSpeed;

    private Rigidbody rigidBody;
    private Animator anim;

    public Transform lancetta;
    private float speed;
    private bool push = false, pull = false;
    private bool isPulling = false;

	float x, z;


	private Vector3 velocity;


    // Use this for initialization
    void Start()
    {
        rigidBody = GetComponent<Rigidbody>();
        speed = 300;
        anim = GetComponent<Animator>();

   
    }


    void FixedUpdate()
    {
        // Diagonal input is normalized to length 1, so diagonals are no faster; with the default
        // 0.02 s fixed step, speed 300 moves the player 6 units per second.
        rigidBody.velocity = velocity * speed * Time.deltaTime;
    }

    // Update is called once per frame
    void Update()
    {
        push = Input.GetButton("Push1");
        pull = Input.GetButton("Pull1");

        x = Input.GetAxis("Horizontal1");
        z = Input.GetAxis("Vertical1");

        MovePlayer();

        RotatePlayer();
    }

    private void RotatePlayer()
    {
        if (velocity.magnitude > 0.1f)
        {
            if (isPulling)
                transform.LookAt(transform.position - new Vector3(x, 0, z));
            else
                transform.LookAt(transform.position + new Vector3(x, 0, z));
        }
    }

    void MovePlayer()
    {
        
        velocity = new Vector3(x, 0, z).normalized;

        // The blend values are the raw axes, in -1 to 1, with no HSpeed or VSpeed scaling.
        animator.SetFloat(ParamNameV, z);
        animator.SetFloat(ParamNameH, x);

        
    }

    void SlowDown()
    {
        if (pull || push)
            speed = 100;
        else
            speed = 300;

    }

    void OnTriggerStay(Collider other)
    {

        if (other.gameObject.tag == "corta")
        {

            
            if (velocity.magnitude > 0.1f)
            {
                int left_or_right = 0, degree = 0;

                if (push)
                {
                    // A push that would bring this hand too close gets direction 0; pulling is
                    // never blocked.
                    if (other.gameObject.GetComponent<ClockHandBehaviour>().IsTooNear)
                        left_or_right = 0;
                    else
                        left_or_right = -1;

                    isPulling = false;
                    anim.SetBool("isPush", true);
                    anim.SetBool("isPull", false);
                    degree = 18;
                }
                else if (pull)
                {
                    isPulling = true;
                    left_or_right = 1;
                    anim.SetBool("isPull", true);
                    anim.SetBool("isPush", false);
                    degree = 22;
                }
                else
                {
                    isPulling = false;
                    anim.SetBool("isPush", false);
                    anim.SetBool("isPull", false);
                }

                other.gameObject.GetComponent<ClockHandBehaviour>().Rotate(left_or_right, degree, this.gameObject.tag);

                // Speed drops only while the hand is touched during movement with a button held,
                // and returns to 300 on exit.
                SlowDown();
            }

        }

    }

    void OnTriggerExit(Collider other)
    {

        if (other.gameObject.tag == "corta")
        {

            anim.SetBool("isPush", false);
            anim.SetBool("isPull", false);
            speed = 300;
            isPulling = false;

        }
    }


}
