/*
 * Two web-view data types: UniWebViewEdgeInsets, four int margins compared by value through
 * Equals, ==, != and a hash, and UniWebViewMessage, which on construction parses a raw URL-style
 * message into scheme, path and unescaped query arguments.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

[Serializable]
public class UniWebViewEdgeInsets
{
	public int top = 0;
	public int left = 0;
	public int bottom = 0;
	public int right = 0;

	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) {
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}

	public static bool operator == (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		return inset1.Equals(inset2);
	}

	public static bool operator != (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		return !inset1.Equals(inset2);
	}

	public override int GetHashCode()
	{
		// Equal insets have equal sums, so they share a hash as Equals requires.
		return (top + left + bottom + right).GetHashCode();
	}

	public override bool Equals(object obj)
	{
		if (obj == null || GetType () != obj.GetType ()) {
			return false;
		}

		UniWebViewEdgeInsets inset = (UniWebViewEdgeInsets)obj;
		return (top == inset.top) && (left == inset.left) && (bottom == inset.bottom) && (right == inset.right);
	}
}

/// <summary>
///  Internal use Message class to carry data from H5 code to native code.
/// </summary>
public struct UniWebViewMessage {
	public UniWebViewMessage(string rawMessage) : this() {
		this.rawMessage = rawMessage;

		string[] urlComps = rawMessage.Split(new string[] {"://"}, StringSplitOptions.None);
		if (urlComps.Length >= 2) {
			scheme = urlComps[0];
			string allELseUrl = string.Empty;
			for (int i=1; i<urlComps.Length; i++) {
				allELseUrl += urlComps[i];
			}

			string[] pathComps = allELseUrl.Split("?"[0]);
		
			path = pathComps[0].TrimEnd("/"[0]);
		
			args = new Dictionary<string, string>();
			if (pathComps.Length > 1) {
				string[] paramStrings = pathComps[1].Split("&"[0]);
				foreach(var paramString in paramStrings) {
					// Parameters without '=' are dropped, a repeated key keeps its last value, and
					// only values are unescaped.
					string[] paramComps = paramString.Split("="[0]);
					if (paramComps.Length > 1) {
						args[paramComps[0]] = WWW.UnEscapeURL(paramComps[1]);
					}
				}	
			}	
		} else {
			// Without "://", scheme, path and args stay null and only this error is logged.
			Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: "+rawMessage);
		}
	}
	
	public string rawMessage { get; private set; }
	public string scheme { get; private set; }
	public string path { get; private set; }
	public Dictionary<string, string> args { get; private set; }	
}
