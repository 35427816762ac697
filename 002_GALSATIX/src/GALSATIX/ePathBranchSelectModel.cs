/*
 * Rules for choosing a path branch, either by nearest distance or at random.
 */
namespace GALSATIX
{
    public enum ePathBranchSelectModel
    {
        SelectByIncludePointNearestDistance = 0x00,
        SelectByNotIncludePointNearestDistance,
        SelectByNearestDistance,
        SelectRandom,
    }
}
