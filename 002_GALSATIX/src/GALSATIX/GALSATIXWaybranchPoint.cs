using UnityEngine;
namespace GALSATIX
{
}
