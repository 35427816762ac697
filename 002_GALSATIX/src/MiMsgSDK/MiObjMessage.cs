/*
 * Wraps one string, set with setObj and read with getObj; the join and log callbacks pass it
 * along.
 */
namespace MiMsgSDK
{
    public class MiObjMessage
    {
        private string obj;
        

        public MiObjMessage()
        {

        }

        public void setObj(string obj)
        {
            this.obj = obj;
        }

        public string getObj()
        {
            return obj;
        }

    }
}
