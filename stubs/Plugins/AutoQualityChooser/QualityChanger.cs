// Stand-in for the Auto Quality Chooser asset's QualityChanger: keeps the quality level chosen, one
// of the engine's QualityLevel tiers, and names it as the game's quality settings do ("Quality Good").
using UnityEngine;

namespace net.krej.AutoQualityChooser
{
    public class QualityChanger
    {
        private static int s_level = (int)QualityLevel.Fantastic;

        public void SetQuality(int level)
        {
            s_level = level;
        }

        public static string GetCurrentQualityName()
        {
            return "Quality " + (QualityLevel)s_level;
        }
    }
}
