/*
 * Drivetrain layouts plus a Trailer entry, numbered from zero.
 */
namespace GALSATIX
{
    public enum DriveEnum
    {
        FWD,
        RWD,
        AWD,
        Trailer,
    }
}
