// Stand-in for the Unify wiki's DontGoThroughThings script (stops fast rigidbodies tunnelling
// through colliders): keeps its switch; the engine stand-in solves no physics.
using UnityEngine;

public class DontGoThroughThings : MonoBehaviour
{
    public bool OpenDontGoThrough;
}
