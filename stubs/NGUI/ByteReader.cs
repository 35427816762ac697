// Stand-in for NGUI's ByteReader: reads "key = value" lines of a text file (UTF-8) into
// dictionaries. Blank lines and lines starting with // are skipped.
using System.Collections.Generic;
using System.IO;
using System.Text;

public class ByteReader
{
    readonly List<KeyValuePair<string, string>> m_pairs = new List<KeyValuePair<string, string>>();

    public ByteReader(byte[] bytes)
    {
        using (StringReader reader = new StringReader(bytes == null ? "" : Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF')))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                int eq = line.IndexOf('=');
                if (line.Length == 0 || line.StartsWith("//") || eq < 0)
                {
                    continue;
                }
                m_pairs.Add(new KeyValuePair<string, string>(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim()));
            }
        }
    }

    // Each key with its value; a later line overrides an earlier one of the same key.
    public Dictionary<string, string> ReadDictionary()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        foreach (KeyValuePair<string, string> pair in m_pairs)
        {
            dict[pair.Key] = pair.Value;
        }
        return dict;
    }

    // Sections keyed by the value of each separator line (e.g. "serverid = 1"): the lines that
    // follow it, up to the next separator, make that section's dictionary.
    public Dictionary<string, Dictionary<string, string>> ReadDictionaryBySeparatorKey(string separatorKey)
    {
        Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>();
        Dictionary<string, string> section = null;
        foreach (KeyValuePair<string, string> pair in m_pairs)
        {
            if (pair.Key == separatorKey)
            {
                section = new Dictionary<string, string>();
                sections[pair.Value] = section;
            }
            else if (section != null)
            {
                section[pair.Key] = pair.Value;
            }
        }
        return sections;
    }
}
