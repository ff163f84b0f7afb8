/*
 * Moves the second player from the Horizontal2 and Vertical2 axes and the Push2 and Pull2 buttons:
 * Update turns input into a normalized velocity and facing, and FixedUpdate applies it to the
 * Rigidbody. While moving inside a trigger tagged lunga, pushing turns that hand one way at 18
 * degrees per second unless its IsTooNear is set, pulling turns it the other way at 22, and either
 * cuts speed from 300 to 100 until the button is let go or the trigger is left.
 */
using UnityEngine;

public class MoveBlue : MonoBehaviour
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
        // Time.deltaTime here is the fixed step, so at the default 0.02 s speed 300 gives 6 units
        // per second and 100 gives 2.
        rigidBody.velocity = velocity * speed * Time.deltaTime;
    }

    // Update is called once per frame
    void Update()
    {
        push = Input.GetButton("Push2");
        pull = Input.GetButton("Pull2");

        x = Input.GetAxis("Horizontal2");
        z = Input.GetAxis("Vertical2");

        MovePlayer();

        RotatePlayer();
    }

    private void RotatePlayer()
    {

        if (velocity.magnitude > 0.1f)
        {
            // Pulling faces the player away from its movement, so it walks backward while dragging
            // the hand.
            if (isPulling)
                transform.LookAt(transform.position - new Vector3(x, 0, z));
            else
                transform.LookAt(transform.position + new Vector3(x, 0, z));
        }

    }

    void MovePlayer()
    {
       
        velocity = new Vector3(x, 0, z).normalized;

        // The animator floats are set every frame, so they fall back to 0 when the stick is
        // released.
        animator.SetFloat(ParamNameV, z * VSpeed);
        animator.SetFloat(ParamNameH, x * HSpeed);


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

        if (other.gameObject.tag == "lunga")
        {

            if (velocity.magnitude > 0.1f)
            {
                // With neither button held both stay 0, so Rotate turns nothing while the pose
                // flags are cleared.
                int left_or_right = 0, degree = 0;
                if (push)
                {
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

                SlowDown();
            }

        }

    }

    void OnTriggerExit(Collider other)
    {

        if (other.gameObject.tag == "lunga")
        {

            anim.SetBool("isPush", false);
            anim.SetBool("isPull", false);
            speed = 300;
            isPulling = false;


        }
    }


  

}
