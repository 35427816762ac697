using UnityEngine;

namespace GALSATIX
{
    public class GALSATIXRacerRegister : MonoBehaviour
    {
    }
}
