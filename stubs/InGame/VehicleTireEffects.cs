// Stand-in for Edy's Vehicle Physics tire effects as this project calls them: Init takes the car's
// wheels and its control, which the effect keeps; the skid marks and smoke draw nothing here.
using UnityEngine;

public class VehicleTireEffects : MonoBehaviour
{
    private garmelin.Suspension[] m_wheels;
    private CarControl m_carControl;

    public void Init(garmelin.Suspension[] wheels, CarControl carControl)
    {
        m_wheels = wheels;
        m_carControl = carControl;
    }
}
