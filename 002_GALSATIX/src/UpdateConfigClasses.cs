/*
 * Reads an update configuration from XML into plain objects: UpdateConfig takes URLs and flags
 * from its element's attributes, fills VersionInfo from a version child and adds one AndroidPatch
 * per patch element under patchs. Missing attributes or tags keep the field defaults.
 */
using System;
using System.Xml;
using System.Collections.Generic;

public class APPVersion
{
    public int Code;
    public int RCode;
    public String AppName = String.Empty;
    public String AppUrl = String.Empty;

    public APPVersion() { }

    public void Load(XmlElement elm)
    {
        // The foreach casts every child node to XmlElement, so a text or comment child throws;
        // unknown tag names are ignored, and non-numeric code text makes Convert throw.
        foreach (XmlElement child in elm.ChildNodes)
        {
            if (child.Name == "code")
            {
                Code = Convert.ToInt32(child.InnerText);
            }
            else if (child.Name == "rcode")
            {
                RCode = Convert.ToInt32(child.InnerText);
            }
            else if (child.Name == "name")
            {
                AppName = child.InnerText;
            }

            else if (child.Name == "app_url")
            {
                AppUrl = child.InnerText;
            }
        }
    }

};

public class AndroidPatch
{
    public int FromCode;
    public int ToCode;
    public String Md5;
    public String PatchUrl;

    public AndroidPatch()
    {
    }

    public void Load(XmlElement elm)
    {
        if (elm.HasAttribute("FromCode"))
        {
            FromCode = Convert.ToInt32(elm.Attributes["FromCode"].Value);
        }
        if (elm.HasAttribute("ToCode"))
        {
            ToCode = Convert.ToInt32(elm.Attributes["ToCode"].Value);
        }
        if (elm.HasAttribute("Md5"))
        {
            Md5 = elm.Attributes["Md5"].Value;
        }
        // The patch URL is the element's text, read whether or not the attributes exist.
        PatchUrl = elm.InnerText;
    }
};

public class UpdateConfig
{
    public String BundleUrl = String.Empty;
    public String ServerListUrl = String.Empty;
    public APPVersion VersionInfo = new APPVersion();
    public List<AndroidPatch> APKPatchs = new List<AndroidPatch>();
    public bool ForceUpdate;
    public long UpdateInterval;

    public UpdateConfig() { }

    public void Load(XmlElement elm)
    {
        if (elm.HasAttribute("url"))
        {
            BundleUrl = elm.Attributes["url"].Value;
        }

        if (elm.HasAttribute("serverListurl"))
        {
            string slUrl = elm.Attributes["serverListurl"].Value;
            if (slUrl.IndexOf("os=") == -1)
            {
            }
        }

        if (elm.HasAttribute("rurl"))
        {
            ServerListUrl = elm.Attributes["rurl"].Value;
        }

        if (elm.HasAttribute("force_update"))
        {
            // Any value above 0 turns forced update on, e.g. "1"; "0" or a negative value sets it
            // off.
            ForceUpdate = (Convert.ToInt32(elm.Attributes["force_update"].Value) > 0);
        }

        if (elm.HasAttribute("update_interval"))
        {
            UpdateInterval = Convert.ToInt64(elm.Attributes["update_interval"].Value);
        }

        XmlNodeList xmlList = elm.ChildNodes;
        // Only version and patchs children are used; others are skipped.
        foreach (XmlElement child in xmlList)
        {
            //APPVersion
            if (child.Name == "version")
            {
                VersionInfo.Load(child);
            }
            else if (child.Name == "patchs")
            {
                // GetElementsByTagName matches patch elements at any depth under patchs, not only
                // direct children.
                XmlNodeList patchList = child.GetElementsByTagName("patch");
                foreach (XmlElement patchElm in patchList)
                {
                    AndroidPatch patch = new AndroidPatch();
                    patch.Load(patchElm);
                    // Patches are appended, so calling Load twice on one object keeps the earlier
                    // ones.
                    APKPatchs.Add(patch);
                }
            }
        }
    }
};
