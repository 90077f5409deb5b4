// Stand-in for the in-app web view plug-in (WebViewObject): no browser is shown; it keeps the
// page address, margins, visibility and history it is given, and the scripts it is asked to run.
// A local page (file://) is read as the browser would read it; a missing one fails as not found.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> onMessage;
	Action<string> onError;
	Action<string> onLoaded;
	readonly List<string> history = new List<string>();

	public string url { get { return history.Count > 0 ? history[history.Count - 1] : null; } }
	public bool visible { get; private set; }
	public int marginLeft { get; private set; }
	public int marginTop { get; private set; }
	public int marginRight { get; private set; }
	public int marginBottom { get; private set; }
	public List<string> evaluatedScripts { get; private set; } = new List<string>();
	/// <summary>The text of the local page last opened, or null.</summary>
	public string page { get; private set; }

	public void Init(Action<string> cb = null, bool transparent = false, string ua = "", Action<string> err = null, Action<string> ld = null, bool enableWKWebView = false)
	{
		onMessage = cb;
		onError = err;
		onLoaded = ld;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		marginLeft = left;
		marginTop = top;
		marginRight = right;
		marginBottom = bottom;
	}

	public void SetVisibility(bool v)
	{
		visible = v;
	}

	public void LoadURL(string url)
	{
		Debug.Log("[WebViewObject] LoadURL " + url);
		history.Add(url);
		page = null;
		if (url.StartsWith("file://"))
		{
			string path = new Uri(url).LocalPath;
			if (!File.Exists(path))
			{
				Debug.LogWarning("[WebViewObject] page not found: " + path);
				onError?.Invoke(url);
				return;
			}
			page = File.ReadAllText(path);
		}
	}

	public void EvaluateJS(string js)
	{
		evaluatedScripts.Add(js);
	}

	public void GoBack()
	{
		if (history.Count > 1)
		{
			history.RemoveAt(history.Count - 1);
		}
	}
}
