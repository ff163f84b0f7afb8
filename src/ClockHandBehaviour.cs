/*
 * Turns the hand about Y by direction times rotationValue degrees per second; other components set
 * IsTooNear.
 */
using UnityEngine;

public class ClockHandBehaviour : MonoBehaviour
{
	public ClockHandCheckDistance Checker;

    public bool IsTooNear { get; set; }

    public void Rotate(int direction, int rotationValue, string tag)
    {
        transform.Rotate(0, rotationValue * direction * Time.deltaTime, 0);
    }
}
