using System;
using CPackets;


namespace CPackets
{
    class CC_SkillHandler
    {
        public static Int32 Execute(CC_Skill pPacket, Player pPlayer)
        {
            // Unknown players and missing models are ignored.
            SceneObjManagerModel carObjMrg = ModelManager.GetModel<SceneObjManagerModel>();
            if(carObjMrg != null)
            {
                Character selfPlayer = carObjMrg.GetCharacter(pPacket.lPlayerId);
                if(selfPlayer != null)
                {
                    // Effects for the local player are skipped, so a skill is never applied twice
                    // to oneself.
                    if ((selfPlayer.EffectManager != null)&&( selfPlayer.IsMyself() == false))
                    {
                        // fSkillEffectLastTime is passed for both duration arguments.
                        selfPlayer.EffectManager.AddSkillEffect(selfPlayer, pPacket.iSkillID, pPacket.fEffectValue, pPacket.fEffectValue1, pPacket.fSkillEffectLastTime, pPacket.fSkillEffectLastTime,true);
                    }
                }
            }
            return (Int32)HandlerResultType.HOLD_PACKET;
        }
    }
}
