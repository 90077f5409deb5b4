/*
 * Converts one tutorial script line into a typed tutorial step. Parse maps actionName straight to
 * TutorialType without calling SetActionName, and stops early with ShouldShowObject false when
 * show is exactly false. Otherwise it picks either a raw on-screen rectangle or a named target,
 * rewrites inline markup into Unity rich text, and reads the click, drop, layer, end target, mask
 * and wait settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ScriptCommandTutorialAction : ScriptCommandAction
{
	public ScriptCommandConst.TutorialType Type {
		get;
		private set;
	}

	public string TargetName {
		get;
		private set;
	}

	public string SubTargetName {
		get;
		private set;
	}

	public Vector2 Position {
		get;
		private set;
	}

	public Vector2 Size {
		get;
		private set;
	}

	public string Text {
		get;
		private set;
	}

	public int Dir {
		get;
		private set;
	}

	public bool IsClickWait {
		get;
		private set;
	}

	public bool IsDropWait {
		get;
		private set;
	}

	public bool ShouldShowObject {
		get;
		private set;
	}

	public string ImageKeyName {
		get;
		private set;
	}

	public int LayerID {
		get;
		private set;
	}

	public float WaitTime {
		get;
		private set;
	}

	public int MaskColorType {
		get;
		private set;
	}

	public string EndTargetName {
		get;
		private set;
	}

	public string EndSubTargetName {
		get;
		private set;
	}

	public override void Parse(Dictionary<string, string> dictionary)
	{
		this.Type = (ScriptCommandConst.TutorialType)Enum.Parse(typeof(ScriptCommandConst.TutorialType), dictionary["actionName"]);
		this.ShouldShowObject = true;
		{

			string show;

			// The early return leaves every later property at whatever value it already held.
			if (dictionary.TryGetValue("show", out show) && show == "false")
			{

				ShouldShowObject = false;

				return;

			}

		}

		{

			string targetName;

			if (dictionary.TryGetValue("target", out targetName))
			{

				TargetName = targetName;

			}

			else TargetName = null;

		}

		{

			string imageKeyName;

			if (dictionary.TryGetValue("keyname", out imageKeyName))
			{

				ImageKeyName = imageKeyName;

			}

			else ImageKeyName = null;

		}

		Position = Vector2.zero;

		Size = Vector2.zero;

		// A rectangle is read when there is no target or when keyname is given; otherwise only sub
		// is read. Size is read only after both x and y are found.
		if (TargetName == null || ImageKeyName != null)
		{

			string x;

			string y = null;

			if (dictionary.TryGetValue("x", out x) && dictionary.TryGetValue("y", out y))
			{

				Position = new Vector2((float)int.Parse(x), (float)int.Parse(y));

				{

					string w;

					string h = null;

					if (dictionary.TryGetValue("w", out w) && dictionary.TryGetValue("h", out h))
					{

						Size = new Vector2((float)int.Parse(w), (float)int.Parse(h));

					}

				}

			}

		}

		else
		{

			string sub;

			if (dictionary.TryGetValue("sub", out sub))
			{

				SubTargetName = sub;

			}

		}

		Text = null;

		{

			string text;

			if (dictionary.TryGetValue("text", out text))
			{

				// For example, <RGB:ff0000>Hi</RGB> becomes <color=#ff0000>Hi</color>, and <br>
				// becomes a newline.
				text = text.Replace("<br>", "\n");

				text = text.Replace("<RGB:", "<color=#");

				text = text.Replace("</RGB", "</color");

				Text = text;

			}

		}

		{

			string dir;

			if (dictionary.TryGetValue("dir", out dir))
			{

				Dir = int.Parse(dir);

			}

			else Dir = 0;

		}

		{

			string click;

			if (dictionary.TryGetValue("click", out click))
			{

				// bool.Parse accepts true or false in any letter case and throws FormatException
				// on values such as 1.
				IsClickWait = bool.Parse(click);

			}

			else IsClickWait = false;

		}

		{

			string drop;

			if (dictionary.TryGetValue("drop", out drop))
			{

				IsDropWait = bool.Parse(drop);

			}

			else IsDropWait = false;

		}

		{

			string layer;

			if (dictionary.TryGetValue("layer", out layer))
			{

				// Converts the one-based script layer to a zero-based index, so "1" gives 0; a
				// missing layer also gives 0.
				LayerID = int.Parse(layer) - 1;

			}

			else LayerID = 0;

		}

		{

			string endTargetName;

			if (dictionary.TryGetValue("end_target", out endTargetName))
			{

				EndTargetName = endTargetName;

			}

			else EndTargetName = null;

		}

		// end_sub is read only when end_target exists. Otherwise EndSubTargetName keeps its
		// previous value.
		if (EndTargetName != null)
		{

			{

				string endSubTargetName;

				if (dictionary.TryGetValue("end_sub", out endSubTargetName))
				{

					EndSubTargetName = endSubTargetName;

				}

				else EndSubTargetName = null;

			}

		}

		{

			string maskColorType;

			if (dictionary.TryGetValue("mask_color", out maskColorType))
			{

				MaskColorType = int.Parse(maskColorType);

			}

			else MaskColorType = 0;

		}

		{

			string waitTime;

			if (dictionary.TryGetValue("wait_time", out waitTime))
			{

				// The script gives milliseconds, so 1500 becomes 1.5 seconds.
				WaitTime = float.Parse(waitTime, CultureInfo.InvariantCulture) / 1000f;

			}

			else WaitTime = 0f;

		}
	}
}
