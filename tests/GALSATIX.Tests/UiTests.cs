/*
 * Checks two UI helpers: that settings encoded by GlobalUI.EncodeDic decode unchanged with
 * Utils.ToDicSF, and that check boxes sharing a radio root act as one group of tabs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class UiTests
    {
        [Fact]
        public void SavedSettingsReadBackAsWritten()
        {
            // SetParam saves its values with GlobalUI.EncodeDic and loads them with Utils.ToDicSF.
            Dictionary<string, float> dic = new Dictionary<string, float>();
            dic["Sensitivity"] = 0.1f;
            dic["Volume"] = 1f;
            // A fractional, a whole and a negative value all have to survive the round trip.
            dic["Angle"] = -12.5f;

            Dictionary<string, float> read = Utils.ToDicSF(GlobalUI.EncodeDic(dic));

            Assert.Equal(dic, read);
        }

        [Fact]
        public void ClickedTabTicksAndUnticksTheOtherTabs()
        {
            // Reset first so the new objects start in a fresh engine host.
            EngineHost.Reset();
            GameObject root = new GameObject("Tab");
            UICheckBoxObject tab0 = AddTab(root, "Tab_0");
            UICheckBoxObject tab1 = AddTab(root, "Tab_1");
            List<string> calls = new List<string>();
            UICheckBoxObject.OnStateChange handler = state => calls.Add(UICheckBoxObject.current.name + ":" + state);
            tab0.onStateChange = handler;
            tab1.onStateChange = handler;

            // SendMessage calls OnClick on each component of the object, as a tap on the tab
            // would.
            tab0.gameObject.SendMessage("OnClick");
            tab1.gameObject.SendMessage("OnClick");
            tab1.gameObject.SendMessage("OnClick");

            // Panels read the tab from current; a second click on a ticked tab changes nothing.
            Assert.Equal(new[] { "Tab_0:True", "Tab_0:False", "Tab_1:True" }, calls);
            Assert.False(tab0.isChecked);
            Assert.True(tab1.isChecked);
            // current is set only while a change is being reported, so it is null once the clicks
            // are done.
            Assert.Null(UICheckBoxObject.current);
        }

        static UICheckBoxObject AddTab(GameObject root, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = root.transform;
            UICheckBoxObject box = go.AddComponent<UICheckBoxObject>();
            // Boxes under the same radioButtonRoot untick one another, which is why clicking Tab_1
            // reports Tab_0:False before Tab_1:True.
            box.radioButtonRoot = root.transform;
            return box;
        }
    }
}
