/*
 * Racer kind, human or AI, with UnKnown at zero.
 */
namespace GALSATIX
{
    public enum eRacerType
    {
        UnKnown = 0x00,
        HumanRacer,
        AIRacer,
    }
}
