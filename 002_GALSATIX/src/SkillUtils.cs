/*
 * Static helpers for skill code: a gate that blocks skills outside active play, and car physics
 * lookups for one or all characters.
 */
using System.Collections.Generic;

public static class SkillUtils
{
    /// <summary>
    /// 检测能否使用技能
    /// </summary>
    /// <returns>true不可以</returns>
    public static bool CannotUseSkill(Character player, CSkillEffect skilleffect)
    {
        // True means blocked: a null player or effect, or any match state other than Playing.
        return player == null || skilleffect == null || (ControlManager.GetControl<InGamingControl>().GetGameState() != EMatchState_Type.MatchState_Playing);
    }

    public static CarPhysics GetPhysics(Character player)
    {
        return player.GetRenderCar()._carPhysics;
    }

    public static List<CarPhysics> GetAllPhysics()
    {
        List<CarPhysics> res = new List<CarPhysics>();
        List<Character> list = ControlManager.GetControl<InGamingControl>().sceneModel.GetAllCharacter();
        foreach (Character c in list)
        {
            res.Add(GetPhysics(c));
        }
        return res;
    }
}
