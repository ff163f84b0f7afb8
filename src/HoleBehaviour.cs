/*
 * Empty component; GearBehaviour's Owner field is declared with this type.
 */
using UnityEngine;

public class HoleBehaviour : MonoBehaviour
{
}
