/*
 * Stress levels numbered 0–3, matching eAIStress member for member.
 */
namespace GALSATIX
{
    public enum eAIStressLevel
    {
        Normal,
        Relaxed,
        Awared,
        Stressed,
    }
}
