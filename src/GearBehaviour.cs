/*
 * A gear launched from a hole: Start fires one impulse along the normalized direction, scaled by
 * the force set beforehand. Once it has risen to y 5, falling back to DistanceFromGround pins it
 * there, freezes its position and X/Z tilt, and spins it about Y.
 */
using UnityEngine;
using UnityEngine.UI;

public class GearBehaviour : MonoBehaviour
{
    public HoleBehaviour Owner;

    public float RotationSpeed;
    public float DistanceFromGround;

    private Rigidbody rigidBody;
    private Vector3 initialForce;
    private Vector3 forceDirection;
    private float force;
    private bool isShooted;

    public AudioClip clip;
    AudioSource source;
    public GameObject particel;

    private void Start()
    {
        rigidBody = gameObject.GetComponent<Rigidbody>();
        source = transform.GetComponent<AudioSource>();
        isShooted = false;
        // Direction and force are read only here, so they must be set before Start; a zero
        // direction gives no impulse.
        initialForce = forceDirection.normalized * force;
        rigidBody.AddForce(initialForce, ForceMode.Impulse);
        source.PlayOneShot(clip);
        particel.SetActive(false);
    }


    private void FixedUpdate()
    {
        if (transform.position.y >= 5)
            isShooted = true;

        if (transform.position.y <= DistanceFromGround && isShooted)
        {
            // After freezing, y stays at DistanceFromGround, so this block runs every step and the
            // spin continues at RotationSpeed degrees per second.
            transform.Rotate(new Vector3(0.0f, RotationSpeed * Time.deltaTime, 0.0f));

            transform.position = new Vector3(transform.position.x, DistanceFromGround, transform.position.z);
            rigidBody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationX
                                                                        | RigidbodyConstraints.FreezeRotationZ;
        }

    }

    public void SetForceDirection(Vector3 direction)
    {
        this.forceDirection = direction;
    }

    public void SetForce(float newForce)
    {
        this.force = newForce;
    }


}
