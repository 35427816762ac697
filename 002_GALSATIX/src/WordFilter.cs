using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sensitive-word filter. The word list is text with one word per line (',' and '|' also
/// separate words); matching ignores case. InitWords may run on a worker thread: the new table
/// replaces the old one in a single assignment.
/// </summary>
public static class WordFilter
{
    /// <summary>
    /// Resources path of the word list, the asset name inside words.assetbundle.
    /// </summary>
    private const string WordsPath = "Config/Words/Words";
    private const char MaskChar = '*';

    private class WordNode
    {
        public Dictionary<char, WordNode> children = new Dictionary<char, WordNode>();
        public bool bEnd;
    }

    private static WordNode m_root = new WordNode();
    private static bool m_bInited = false;

    /// <summary>
    /// The Resources path to load the words from, or empty when they are already loaded.
    /// </summary>
    public static string InitLocal()
    {
        if (m_bInited)
        {
            return string.Empty;
        }
        return WordsPath;
    }

    /// <summary>
    /// Takes the words from the text assets of the downloaded words bundle.
    /// </summary>
    public static void InitCreateAB(UnityEngine.Object[] assets)
    {
        if (assets == null)
        {
            return;
        }
        List<string> contents = new List<string>();
        for (int i = 0; i < assets.Length; i++)
        {
            TextAsset asset = assets[i] as TextAsset;
            if (asset != null)
            {
                contents.Add(asset.text);
            }
        }
        if (contents.Count > 0)
        {
            InitWords(string.Join("\n", contents.ToArray()));
        }
    }

    public static void InitWords(string content)
    {
        WordNode root = new WordNode();
        int iCount = 0;
        if (!string.IsNullOrEmpty(content))
        {
            string[] words = content.Split(new char[] { '\r', '\n', ',', '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string word in words)
            {
                string w = word.Trim().ToLowerInvariant();
                if (w.Length == 0)
                {
                    continue;
                }
                WordNode node = root;
                foreach (char c in w)
                {
                    WordNode next;
                    if (!node.children.TryGetValue(c, out next))
                    {
                        next = new WordNode();
                        node.children.Add(c, next);
                    }
                    node = next;
                }
                node.bEnd = true;
                iCount++;
            }
        }
        m_root = root;
        m_bInited = true;
        CAppLogPrint.InfoFormat("WordFilter: {0} words", iCount);
    }

    /// <summary>
    /// Length of the longest word starting at index, 0 when none does.
    /// </summary>
    private static int MatchAt(WordNode root, string text, int index)
    {
        int iMatch = 0;
        WordNode node = root;
        for (int i = index; i < text.Length; i++)
        {
            if (!node.children.TryGetValue(char.ToLowerInvariant(text[i]), out node))
            {
                break;
            }
            if (node.bEnd)
            {
                iMatch = i - index + 1;
            }
        }
        return iMatch;
    }

    /// <summary>
    /// True when the text holds any word of the list.
    /// </summary>
    public static bool IsSensitive(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        WordNode root = m_root;
        for (int i = 0; i < text.Length; i++)
        {
            if (MatchAt(root, text, i) > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The text with each character of a listed word replaced by '*'; the longest word wins.
    /// </summary>
    public static string doFilter(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        WordNode root = m_root;
        char[] chars = text.ToCharArray();
        int i = 0;
        while (i < chars.Length)
        {
            int iMatch = MatchAt(root, text, i);
            if (iMatch > 0)
            {
                for (int j = i; j < i + iMatch; j++)
                {
                    chars[j] = MaskChar;
                }
                i += iMatch;
            }
            else
            {
                i++;
            }
        }
        return new string(chars);
    }
}
