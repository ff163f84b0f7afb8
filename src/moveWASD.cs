/*
 * Tank-style keyboard control read in FixedUpdate: W and S drive the Rigidbody forward or back at
 * speed 2, keeping its vertical velocity, and A and D turn it. While the left mouse button is
 * held, a 2-unit ray from the front marks corta, lunga or gear hits as drag targets and sets
 * action, which turns W into a push pose and S into a grab pose. While the corta hand is grabbed,
 * moveClock turns it. The animator blend floats come from the Horizontal and Vertical axes,
 * doubled while ModifierKey is held.
 */
using UnityEngine;

public class moveWASD : MonoBehaviour {

    public Animator animator;
    public string ParamNameH;
    public string ParamNameV;
    public float HSpeed;
    public float VSpeed;
    public KeyCode ModifierKey;

    private Rigidbody rigidBody;
    private Animator anim;

    public Transform lunga;
    public Transform corta;
    public Transform forwarCorta;

    private float speed;

    private bool isGrabed;
    private bool isPushing;
    private bool action;

    private bool dragCorta;
    private bool dragLunga;
    private bool dragGear;

    private RaycastHit hitInfo;

    // W and S as held at the last physics step; a release is found against these, since a
    // key-up event lasts one frame, which may have no physics step.
    private bool heldW, heldS;


    // Use this for initialization
    private void Start () {
        rigidBody = GetComponent<Rigidbody>();
        speed = 2;
        anim = GetComponent<Animator>();
        isGrabed = false;
        isPushing = false;
        action = false;

    }

    private void MovePlayer() {

        if (Input.GetKey(KeyCode.W))
        {
            if(action)
            {
                isPushing = true;
                anim.SetBool("IsPushing", true);
            }
            else
                anim.SetBool("IsPushing", false);
            
            rigidBody.velocity = transform.forward * speed + new Vector3(0, rigidBody.velocity.y, 0);
        }

        // Runs on the step W is released, found against heldW, and on every step without action;
        // isPushing stays set until CastRay misses.
        if ((heldW && !Input.GetKey(KeyCode.W))||!action)
        {
            anim.SetBool("IsPushing", false);
            action = false;
        }

        if (Input.GetKey(KeyCode.S))
        {
            if (action)
            {
                isGrabed = true;
                anim.SetBool("IsGrabing", true);
            }
            else
                anim.SetBool("IsGrabing", false);
            
            rigidBody.velocity = -transform.forward * speed + new Vector3(0, rigidBody.velocity.y, 0);
        }

        // Works like the W check, but also clears isGrabed, which stops moveClock from turning the
        // hand.
        if ((heldS && !Input.GetKey(KeyCode.S)) || !action)
        {
            anim.SetBool("IsGrabing", false);
            isGrabed = false;
            action = false;
        }

        if (Input.GetKey(KeyCode.A))
        {
            // Turning is a fixed 3 degrees per physics step, about 150 degrees per second at the
            // default 0.02 s step, whatever the frame rate.
            transform.Rotate(new Vector3(0,-3,0));
        }

        if (Input.GetKey(KeyCode.D))
        {
            transform.Rotate(new Vector3(0, 3, 0));
        }

    }
    
    // Update is called once per frame
    void FixedUpdate () {

        // Input is read here in FixedUpdate, so releases are found from what is held, not from
        // key-up events, which a frame without a physics step would hide.
        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");
		

        MovePlayer();


        if (Input.GetKey(ModifierKey))
            modVal = 2f;
        else
            modVal = 1f;

        animator.SetFloat(ParamNameV, z * modVal * VSpeed);
        animator.SetFloat(ParamNameH, x * modVal * HSpeed);

        Debug.Log("x: " + transform.forward.x + ", y: " + transform.forward.y + ", z: " + transform.forward.z);
        // MovePlayer ran before CastRay, so it read action as the previous step's ray left it.
        CastRay();

        moveClock();

        // Read after everything else, so the next step's MovePlayer compares against this step's
        // keys.
        heldW = Input.GetKey(KeyCode.W);
        heldS = Input.GetKey(KeyCode.S);
    }

    /// <summary>
    /// Only the corta branch acts: while that hand is dragged and grabbed, it turns 1 degree about
    /// Y per step and forwarCorta is replaced by corta's first child.
    /// </summary>
    void moveClock()
    {

        if (dragCorta)
        {
            if(isPushing)
            {
               
            }
            if(isGrabed)
            {
                forwarCorta = corta.GetChild(0);

                Debug.Log("ROTATION PLAYER z: " + transform.rotation.z + ", Forwar Z: " + forwarCorta.rotation.z);

                corta.Rotate(0,1,0);
            }
            
        }

        if (dragLunga)
        { 

        }

        if(dragGear)
        {

        }

   }
   

    void CheckADragObject()
    {
        // Called only after a ray hit with the mouse held, so hitInfo is from this step.
        if (hitInfo.transform.tag == "corta" || (hitInfo.transform.tag == "lunga" || hitInfo.transform.tag == "gear"))

        {
            action = true;   
        }
        else
            action = false;
    }
 
   void CastRay()
    {

       // Without the mouse button held, every drag is dropped and action cleared.
       if(!Input.GetMouseButton(0))
        {
            dragCorta = false;
            dragLunga = false;
            dragGear = false;
            action = false;
        }

       // The ray starts half the local Z scale ahead along the facing.
       Vector3 startRay = 
           transform.position + transform.forward * (transform.localScale.z / 2);

       Debug.DrawRay(startRay, transform.forward, Color.red, 2);

        // On a miss, action and both poses are cleared, but the drag flags stay set until the
        // mouse button is released.
        if (Physics.Raycast(startRay, transform.forward, out hitInfo,2))
        {

                if (Input.GetMouseButton(0))

                {
                    CheckADragObject();

                    if (hitInfo.transform.tag == "corta")
                    {
                        Debug.Log("corta");
                        dragCorta = true;

                    }

                    if (hitInfo.transform.tag == "lunga")
                    {
                        Debug.Log("lunga");
                        dragLunga = true;
                    }

                    if (hitInfo.transform.tag == "gear")
                    {
                        Debug.Log("gear");
                        dragGear = true;
                    }

                }

        }
        else
        {
            action = false;
            isPushing = false;
            isGrabed = false;
        }
        
   }

   /// <summary>
   /// Multiplies only the animator blend values; movement speed is unchanged.
   /// </summary>
   private float modVal = 1f;
}
