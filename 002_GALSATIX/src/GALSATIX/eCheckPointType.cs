/*
 * Checkpoint display actions; Unknown is declared last, at value 6.
 */
namespace GALSATIX
{
    public enum eCheckPointType
    {
        GO,
        ShowLap,
        ShowFinish,
        HideGO,
        HideLap,
        HideFinish,

        Unknown,
    }
}
