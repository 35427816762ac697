/*
 * Holds the login extra values read from a received message and keeps that message so it can be
 * sent on whole as a string.
 */
namespace AltaRix
{
    public class UCLoginExtraInfoBase : LoginExtraInfoBase
    {
        public new string id;
        public new string nickName;
        public string accountId;
        public string creator;
        public string ts;

        public RecvMessage mes;
        

        /// <summary>
        /// This hides the base Init rather than overriding it, so it runs only through a
        /// UCLoginExtraInfoBase reference. When a nested data object is present, its nickName
        /// replaces the top-level one.
        /// </summary>
        public new void Init(RecvMessage mes)
        {

            id = mes.GetDataS("id");
            ts = mes.GetDataS("ts");
            nickName = mes.GetDataS("nickName");

            //支持老ucsdk和新ucsdk
            RecvMessage data = mes.GetDataR("data");
            if (data != null)
            {
                nickName = data.GetDataS("nickName");
                accountId = data.GetDataS("accountId");
                creator = data.GetDataS("creator");
            }            

            this.mes = mes;
        }



        public string toJson()
        {
            
            return mes.MakeString();
        }
    }
}
