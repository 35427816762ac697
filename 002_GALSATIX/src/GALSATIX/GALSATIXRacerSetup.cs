using UnityEngine;

namespace GALSATIX
{
    public class GALSATIXRacerSetup : MonoBehaviour
    {
    }
}
