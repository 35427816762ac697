/*
 * Checks that GameFriend.InitData_S reads a friend's JSON record from a RecvMessage. The numeric
 * Id goes to _ulId as an unsigned long, and each string field becomes the GetFriendInfo value of
 * the type the friend list reads.
 */
using Xunit;

namespace GALSATIX.Tests
{
    public class JoinsTests
    {
        [Fact]
        public void FriendFromServerFillsTheSlotsTheFriendListReads()
        {
            // The list shows Icon, IconFrame, Level and Vip; the message names them by the
            // player's head, head frame, grade and VIP level.
            GameFriend friend = new GameFriend();
            friend.InitData_S(new RecvMessage("{\"Id\":42,\"EBaseInfoDBKey_Head\":\"7\",\"EBaseInfoDBKey_PlayerName\":\"Ann\","
                + "\"EBaseInfoDBKey_HeadFrame\":\"3\",\"EBaseInfoDBKey_PlayerGrade\":\"12\",\"EBaseInfoDBKey_VipLevel\":\"5\","
                + "\"ItemDBKey_TableId\":\"1001\",\"Perfor\":\"880\"}"));

            Assert.Equal(42UL, friend._ulId);
            Assert.Equal("7", friend.GetFriendInfo(EFriendInfoType.Icon));
            Assert.Equal("Ann", friend.GetFriendInfo(EFriendInfoType.Name));
            Assert.Equal("3", friend.GetFriendInfo(EFriendInfoType.IconFrame));
            Assert.Equal("12", friend.GetFriendInfo(EFriendInfoType.Level));
            Assert.Equal("5", friend.GetFriendInfo(EFriendInfoType.Vip));
            // The car's table id and performance come from ItemDBKey_TableId and Perfor.
            Assert.Equal("1001", friend.GetFriendInfo(EFriendInfoType.CarTplId));
            Assert.Equal("880", friend.GetFriendInfo(EFriendInfoType.CarPerfor));
        }
    }
}
