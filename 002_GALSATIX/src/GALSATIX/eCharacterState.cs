/*
 * Same names as eGamingState plus two after-finish states, so the numeric values differ between
 * the two enums.
 */
namespace GALSATIX
{
    public enum eCharacterState
    {
        Unknown = 0x00,
        Ready,
        BeforeStart,
        Going,
        GoingAfterPlayerFinish,
        Finish,
        Accounting,
        GoingAfterSelfFinish,
        Exit,
    }
}
