/*
 * Carries a skill effect for one player: a skill type and id, the player id, two effect values and
 * two timing values. Write and Read use the same order of type, id, player, then the four floats,
 * so the two must change together. The factory registers CC_SKILL_EFFECT, and Execute sends the
 * packet to CC_SkillHandler, which applies the effect to the named character.
 */
using System;
using CPackets;

namespace CPackets
{
    class CC_SkillFactory : PacketFactory
    {
        public Packet CreatePacket()
        {
            return new CPackets.CC_Skill();
        }

        public ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_SKILL_EFFECT;
        }

        public Int32 GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }

    public class CC_Skill : Packet
    {

        /// <summary>
        /// Writes seven values: two Int32, one 64-bit id and four floats. All four trailing values
        /// are floats, so if Write and Read disagreed on their order the values would be exchanged
        /// with no error at runtime.
        /// </summary>
        public override bool Write(SocketOutputStream oStream)
        {
            oStream.AddInt(this.iSkillType);
            oStream.AddInt(this.iSkillID);
            oStream.Add64Int((Int64)this.lPlayerId);           
            oStream.AddFloat(this.fEffectValue);
            oStream.AddFloat(this.fEffectValue1);
            oStream.AddFloat(this.fSkillEffectLastTime);
            oStream.AddFloat(this.fEffectLastFixTime);
            return true;
        }

        public override bool Read(SocketInputStream iStream)
        {
            this.iSkillType = iStream.GetInt();
            this.iSkillID = iStream.GetInt();
            this.lPlayerId = (UInt64)iStream.GetInt64();
            this.fEffectValue = iStream.GetFloat();
            this.fEffectValue1 = iStream.GetFloat();
            this.fSkillEffectLastTime = iStream.GetFloat();
            this.fEffectLastFixTime = iStream.GetFloat();

            return true;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return CC_SkillHandler.Execute(this, pPlayer);
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }

        public override ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_SKILL_EFFECT;
        }

        public Int32 iSkillType;
        public Int32 iSkillID;
        public UInt64 lPlayerId;
        public float fEffectValue;
        public float fEffectValue1;
        public float fSkillEffectLastTime;
        public float fEffectLastFixTime;
    }
}
