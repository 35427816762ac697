/*
 * Applies a received skill effect to the character named by lPlayerId through
 * EffectManager.AddSkillEffect, passing the skill id, both effect values, both times and a final
 * true. The local player's own character is skipped, as is any character without an EffectManager,
 * and iSkillType is not passed on. HOLD_PACKET is returned in every case.
 */
using System;
using CPackets;


namespace CPackets
{
    class CC_SkillHandler
    {
        public static Int32 Execute(CC_Skill pPacket, Player pPlayer)
        {
            SceneObjManagerModel carObjMrg = ModelManager.GetModel<SceneObjManagerModel>();
            if(carObjMrg != null)
            {
                Character character = carObjMrg.GetCharacter(pPacket.lPlayerId);
                if(character != null)
                {
                    if ((character.EffectManager != null)&&( character.IsMyself() == false))
                    {
                        character.EffectManager.AddSkillEffect(character, pPacket.iSkillID, pPacket.fEffectValue, pPacket.fEffectValue1, pPacket.fSkillEffectLastTime, pPacket.fEffectLastFixTime,true);
                    }
                }
            }
            return (Int32)HandlerResultType.HOLD_PACKET;
        }
    }
}
