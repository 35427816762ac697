// Stand-in for the Umeng game analytics SDK (Analytics, GA, JSONObject, DplusAgent): nothing is
// sent; each call is kept, in order, in Analytics' record.
using System.Collections.Generic;
using System.Linq;

namespace Umeng
{
    public class Analytics
    {
        internal static readonly List<string> m_Record = new List<string>();

        protected static void Keep(string name, params object[] args)
        {
            lock (m_Record)
            {
                // Umeng's SDK hands each call on to its native analytics library, but here the
                // call only becomes one string in m_Record. For example, Event("shop", attributes
                // holding item=sword, 3) is kept as Event(shop, {item=sword}, 3), and a null
                // argument is written as null.
                m_Record.Add(name + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()).ToArray()) + ")");
            }
        }

        private static string Join(Dictionary<string, string> attributes)
        {
            return attributes == null ? "null" : "{" + string.Join(", ", attributes.Select(p => p.Key + "=" + p.Value).ToArray()) + "}";
        }

        public static void initWithAppIdAndChannelId(string appId, string channelId, bool enableLog) { Keep("init", appId, channelId, enableLog); }
        public static void Event(string eventId) { Keep("Event", eventId); }
        public static void Event(string eventId, Dictionary<string, string> attributes) { Keep("Event", eventId, Join(attributes)); }
        public static void Event(string eventId, Dictionary<string, string> attributes, int value) { Keep("Event", eventId, Join(attributes), value); }
        public static void PageBegin(string pageName) { Keep("PageBegin", pageName); }
        public static void PageEnd(string pageName) { Keep("PageEnd", pageName); }
        public static void onPause() { Keep("onPause"); }
        public static void onResume() { Keep("onResume"); }
        public static void onKillProcess() { Keep("onKillProcess"); }
    }

    public class GA : Analytics
    {
        public enum BonusSource
        {
            Source1 = 1, Source2, Source3, Source4, Source5, Source6, Source7, Source8, Source9, Source10,
        }

        public enum PaySource
        {
            AppStore = 1,
            Source21 = 21, Source22, Source23, Source24, Source25, Source26, Source27, Source28,
            Source29, Source30, Source31, Source32, Source33, Source34, Source35, Source36,
        }

        public static void ProfileSignIn(string userId, string provider) { Keep("ProfileSignIn", userId, provider); }
        public static void ProfileSignOff() { Keep("ProfileSignOff"); }
        public static void SetUserLevel(int level) { Keep("SetUserLevel", level); }
        public static void Use(string item, int amount, double price) { Keep("Use", item, amount, price); }
        public static void Bonus(string item, int amount, double price, BonusSource source) { Keep("Bonus", item, amount, price, source); }
        public static void Buy(string item, int amount, double price) { Keep("Buy", item, amount, price); }
        public static void StartLevel(string level) { Keep("StartLevel", level); }
        public static void FinishLevel(string level) { Keep("FinishLevel", level); }
        public static void FailLevel(string level) { Keep("FailLevel", level); }
        public static void Pay(double cash, PaySource source, string item, int amount, double price) { Keep("Pay", cash, source, item, amount, price); }
    }

    /// <summary>
    /// Properties of a tracked event, kept by name.
    /// </summary>
    public class JSONObject
    {
        private readonly Dictionary<string, string> m_fields = new Dictionary<string, string>();

        public string this[string key]
        {
            get { string value; return m_fields.TryGetValue(key, out value) ? value : null; }
            set { m_fields[key] = value; }
        }

        public override string ToString()
        {
            return "{" + string.Join(", ", m_fields.Select(p => p.Key + "=" + p.Value).ToArray()) + "}";
        }
    }

    public class DplusAgent : Analytics
    {
        public static void track(string eventName, JSONObject property) { Keep("track", eventName, property); }
    }
}
