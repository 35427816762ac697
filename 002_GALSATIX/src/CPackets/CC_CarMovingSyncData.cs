/*
 * Snapshot of one car's motion, made of a timestamp, a message time, position and velocity floats,
 * rotation and angle components as UInt16, throttle, brake, steer and N2O bytes, the player id and
 * a drift integer. Read and Write use exactly that order. The acceleration, RPM, car state and car
 * type fields are declared but are not carried by Read or Write. A decoded packet therefore keeps
 * their defaults: zero for the floats and the byte, and -1 for m_nCarTypeTableID.
 * CC_CarMovingSyncDataHandler passes these defaults on together with the decoded fields.
 */
using System;

namespace CPackets
{
    class CC_CarMovingSyncDataFactory : PacketFactory
    {
        public Packet CreatePacket()
        {
            return new CPackets.CC_CarMovingSyncData();
        }

        public ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_CARMOVINGSYNCDATA;
        }

        public Int32 GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }

    public class CC_CarMovingSyncData : Packet
    {
        public override bool Read(SocketInputStream iStream)
        {
            // Fields are read strictly in Write's order. Adding a field means changing both
            // methods at the same position, since each Get call simply takes the next value.
            this.m_nTimeStamp = iStream.GetInt();
            this.m_fMsgTime = iStream.GetFloat();

            this.fPosX = iStream.GetFloat();
            this.fPosY = iStream.GetFloat();
            this.fPosZ = iStream.GetFloat();

            this.fVecX = iStream.GetFloat();
            this.fVecY = iStream.GetFloat();
            this.fVecZ = iStream.GetFloat();

            // Rotation and angle components travel as UInt16 values. Neither this packet nor its
            // handler scales them; they are passed raw to AddSyncPosMsg.
            this.uRotX = iStream.GetUShort();
            this.uRotY = iStream.GetUShort();
            this.uRotZ = iStream.GetUShort();

            this.uAngX = iStream.GetUShort();
            this.uAngY = iStream.GetUShort();
            this.uAngZ = iStream.GetUShort();

            // Throttle, brake, steer and N2O each take one byte, so each is limited to 0 to 255 on
            // the wire.
            this.m_byteThrottle = iStream.GetByte();
            this.m_byteBreak = iStream.GetByte();
            this.m_byteSteer = iStream.GetByte();
            this.m_byteN2O = iStream.GetByte();

            this.playerId = (UInt64)iStream.GetInt64();

            this.drift = iStream.GetInt();

            return true;
        }

        public override bool Write(SocketOutputStream oStream)
        {
            oStream.AddInt(this.m_nTimeStamp);
            oStream.AddFloat(this.m_fMsgTime);

            oStream.AddFloat(this.fPosX);
            oStream.AddFloat(this.fPosY);
            oStream.AddFloat(this.fPosZ);

            oStream.AddFloat(this.fVecX);
            oStream.AddFloat(this.fVecY);
            oStream.AddFloat(this.fVecZ);

            oStream.AddUShort(this.uRotX);
            oStream.AddUShort(this.uRotY);
            oStream.AddUShort(this.uRotZ);

            oStream.AddUShort(this.uAngX);
            oStream.AddUShort(this.uAngY);
            oStream.AddUShort(this.uAngZ);

            oStream.AddByte(this.m_byteThrottle);
            oStream.AddByte(this.m_byteBreak);
            oStream.AddByte(this.m_byteSteer);
            oStream.AddByte(this.m_byteN2O);

            oStream.Add64Int((Int64)this.playerId);

            oStream.AddInt(this.drift);

            return true;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return CC_CarMovingSyncDataHandler.Execute(this, pPlayer);
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }

        public override ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_CARMOVINGSYNCDATA;
        }

        public Int32 m_nTimeStamp;
        public float m_fMsgTime;

        public float fPosX;
        public float fPosY;
        public float fPosZ;

        public float fVecX;
        public float fVecY;
        public float fVecZ;

        public UInt16 uRotX;
        public UInt16 uRotY;
        public UInt16 uRotZ;

        public float fAccX;
        public float fAccY;
        public float fAccZ;

        public UInt16 uAngX;
        public UInt16 uAngY;
        public UInt16 uAngZ;

        public byte m_byteThrottle;
        public byte m_byteBreak;
        public byte m_byteSteer;
        public byte m_byteN2O;

        public UInt64 playerId;

        public float m_fCarRPM;
        public byte m_byteCarState;
        public int drift;

        /// <summary>
        /// Starts at -1 and Read never sets it, so a received packet always reports -1 here.
        /// </summary>
        public int m_nCarTypeTableID = -1;
        
    }
}
