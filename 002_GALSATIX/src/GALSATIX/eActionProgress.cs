/*
 * Phase of an action: Start (0), then Progressing, then Finish.
 */
namespace GALSATIX
{
    public enum eActionProgress
    {
        Start = 0x00,
        Progressing,
        Finish,
    }
}
