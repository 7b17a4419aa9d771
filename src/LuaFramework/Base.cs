using UnityEngine;

// The base of the game's behaviours.
public class Base : MonoBehaviour
{
}
