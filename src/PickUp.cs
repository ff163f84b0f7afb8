using UnityEngine;

public class PickUp : MonoBehaviour
{
    public bool CanPickUp { get; set; }

    private Transform gear;

    /// <summary>
    /// True while the picked gear is still this player's child.
    /// </summary>
    public bool IsDragging
    {
        get { return gear != null && gear.parent == transform; }
    }

    void Start()
    {
        CanPickUp = true;
    }

    private void OnTriggerStay(Collider other)
    {
        // Only a gear still under its hole is taken, not one another player carries.
        if (CanPickUp && other.gameObject.tag == "gear" && other.transform.parent.tag == "Hole")
        {
            gear = other.transform;
            // After the player's own three children, the gear is child 3, where Drop looks for it.
            gear.SetParent(transform);
            gear.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
            CanPickUp = false;
        }
    }
}
