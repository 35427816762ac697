/*
 * Wheel axle position: front, rear or trailer, with explicit values 0–2.
 */
namespace GALSATIX
{
    public enum WheelLocationEnum
    {
        Front = 0x00,
        Rear = 0x01,
        Trailer = 0x02,
    }
}
