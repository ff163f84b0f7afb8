/*
 * Keyboard control like moveWASD, but it turns no clock hand: W and S set the Rigidbody's velocity
 * at speed 2, A and D turn 1 degree per physics step, and the animator blend floats follow the
 * axes, doubled under ModifierKey. While the left mouse button is held and a 2-unit ray from the
 * front hits corta or lunga, action is set, so W shows the push pose and S the grab pose; a gear
 * hit only sets dragGear.
 */
using UnityEngine;

public class moveWasdAnimatori : MonoBehaviour {

    public Animator animator;
    public string ParamNameH;
    public string ParamNameV;
    public float HSpeed;
    public float VSpeed;
    public KeyCode ModifierKey;

    private Rigidbody rigidBody;
    private Animator anim;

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
                anim.SetBool("IsPushing", true);
            }
            else
                anim.SetBool("IsPushing", false);
            
            rigidBody.velocity = transform.forward * speed + new Vector3(0, rigidBody.velocity.y, 0);
        }

        // Here only a W release clears action; in the S check below, a missing action also clears
        // the grab pose.
        if (heldW && !Input.GetKey(KeyCode.W))
        {
            anim.SetBool("IsPushing", false);
            action = false;
        }

        if (Input.GetKey(KeyCode.S))
        {

            // The y velocity is kept so gravity still acts while backing up.
            rigidBody.velocity = -transform.forward * speed + new Vector3(0, rigidBody.velocity.y, 0);

            if (action)
            {
                anim.SetBool("IsGrabing", true);
            }
            else
                anim.SetBool("IsGrabing", false);
            
            
        }

        if ((heldS && !Input.GetKey(KeyCode.S)) || !action)
        {
            anim.SetBool("IsGrabing", false);
            action = false;
        }

        if (Input.GetKey(KeyCode.A))
        {
            // At the default 0.02 s fixed step, 1 degree per step is 50 degrees per second, a
            // third of moveWASD's rate.
            transform.Rotate(new Vector3(0,-1,0));
        }

        if (Input.GetKey(KeyCode.D))
        {
            transform.Rotate(new Vector3(0, 1, 0));
        }

    }
    
    // Update is called once per frame
    void FixedUpdate () {

        // Input is read in FixedUpdate, so releases are found from what is held, not from key-up
        // and mouse-up events, which a frame without a physics step would hide.
        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");
		

        MovePlayer();


        if (Input.GetKey(ModifierKey))
	            modVal = 2f;
	        else
	            modVal = 1f;

        animator.SetFloat(ParamNameV, z * modVal * VSpeed);
        animator.SetFloat(ParamNameH, x * modVal * HSpeed);

        // Runs after MovePlayer, so an action set by this ray shows in the pose on the next step.
        CastRay();

        heldW = Input.GetKey(KeyCode.W);
        heldS = Input.GetKey(KeyCode.S);
    }

    void CheckDistDrag()
    {

        if (dragCorta)
        {

        }

        if (dragLunga)
        {

        }

        if (dragGear)
        {

        }
    }

    void CheckADragObject()
    {
        if (hitInfo.transform.tag == "corta" || (hitInfo.transform.tag == "lunga" || hitInfo.transform.tag == "gear"))

        {
            if (action)
            {
           
            }
               
        }
        
    }
 
   void CastRay()
    {

       // Drag flags reset only here on button release; action is also cleared by W or S releases
       // in MovePlayer.
       if(!Input.GetMouseButton(0))
        {
            dragCorta = false;
            dragLunga = false;
            dragGear = false;
            action = false;
        }

       Vector3 startRay = 
           transform.position + transform.forward * (transform.localScale.z / 2);

       Debug.DrawRay(startRay, transform.forward, Color.red, 2);

        // There is no miss branch, so action survives the ray leaving the hand until a release
        // clears it.
        if (Physics.Raycast(startRay, transform.forward, out hitInfo, 2))
        {

            CheckADragObject();

            Debug.Log("HIT GAMEOBJECT: " + hitInfo.collider.transform.tag);

            if (Input.GetMouseButton(0))

            {
                
                if (hitInfo.transform.tag == "corta")
                {
                    action = true;
                    Debug.Log("corta");
                    dragCorta = true;

                }

                if (hitInfo.transform.tag == "lunga")
                {
                    action = true;
                    Debug.Log("lunga");
                    dragLunga = true;
                }

                // A gear hit sets dragGear but not action, so it gives no push or grab pose.
                if (hitInfo.transform.tag == "gear")
                {
                    Debug.Log("gear");
                    dragGear = true;
                }

            }

        }
  
   }

   /// <summary>
   /// Multiplies only the animator blend values, not the speed.
   /// </summary>
   private float modVal = 1f;
}
