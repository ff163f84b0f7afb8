/*
 * Tracks contact with the object named ColliderForCheckDistance and mirrors it onto
 * ClockHand.IsTooNear, which the player scripts read to cancel a push.
 */
using UnityEngine;

public class ClockHandCheckDistance : MonoBehaviour
{
	public ClockHandBehaviour ClockHand;
	private bool isTooNear;

	public bool IsTooNear { get { return isTooNear; } }

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.name == "ColliderForCheckDistance")
		{
			isTooNear = true;
			ClockHand.IsTooNear = isTooNear;
		}
			
	}

	void OnCollisionExit(Collision collision)
	{
		if (collision.gameObject.name == "ColliderForCheckDistance")
		{
			isTooNear = false;
			ClockHand.IsTooNear = isTooNear;
		}	
	}
}
