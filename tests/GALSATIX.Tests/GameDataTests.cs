using Xunit;

namespace GALSATIX.Tests
{
    public class GameDataTests
    {
        [Fact]
        public void CarChosenByTheBagBecomesThePlayersCurrentCar()
        {
            // The bag sets the current car this way when the player has none (GameBagManagerModel).
            PlayerBaseInfo info = new PlayerBaseInfo();
            stAttrStruct car = new stAttrStruct();
            car.m_attrIdx = (int)EPlayerLongAttribute.PlayerLongAttr_CarUniqueID;
            car.m_RealValue._uLval = 0x100000002UL;

            info.SetPlayBaseInfoByIndex(car);

            Assert.Equal(0x100000002UL, info._CurrentCarUniqueID);
        }
    }
}
