/*
 * Converts one showtime script line, given as a key/value dictionary, into a typed showtime
 * command. Parse maps the required actionName to a ShowtimeType, returns at once for TH_MES_CLEAR,
 * and otherwise fills the properties that type uses. Most flags compare against the exact
 * lowercase string on, while the sound commands compare against 1. Types without a case of their
 * own go to a default branch that reads the shared character staging keys. After the switch, the
 * target character is resolved from chara or, failing that, from target into CharacterTag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ScriptCommandShowtimeAction : ScriptCommandAction
{
	public ScriptCommandConst.ShowtimeType Type {
		get;
		private set;
	}

	public bool IsSync {
		get;
		private set;
	}

	public float WaitTime {
		get;
		private set;
	}

	public ScriptCommandConst.TargetCharacterType CharacterTag {
		get;
		private set;
	}

	public IntVector2 Position {
		get;
		private set;
	}

	public bool SpotLight {
		get;
		private set;
	}

	public bool Shadow {
		get;
		private set;
	}

	public int RainID {
		get;
		private set;
	}

	public bool RainAction {
		get;
		private set;
	}

	public string BackGround {
		get;
		private set;
	}

	public string PropItemKey {
		get;
		private set;
	}

	public string FadeType {
		get;
		private set;
	}

	public float FadeOutTime {
		get;
		private set;
	}

	public bool GrayoutType {
		get;
		private set;
	}

	public int FaceID {
		get;
		private set;
	}

	public int DispPriority {
		get;
		private set;
	}

	public string Direction {
		get;
		private set;
	}

	public int MotionID {
		get;
		private set;
	}

	public int MotionLoop {
		get;
		private set;
	}

	public bool MotionMoveOffset {
		get;
		private set;
	}

	public int Radian {
		get;
		private set;
	}

	public int Speed {
		get;
		private set;
	}

	public int SoundID {
		get;
		private set;
	}

	public bool SoundLoop {
		get;
		private set;
	}

	public string Text {
		get;
		private set;
	}

	public int Point {
		get;
		private set;
	}

	public override void Parse(Dictionary<string, string> dictionary)
	{
		this.SetActionName(dictionary["actionName"]);
		this.Type = (ScriptCommandConst.ShowtimeType)Enum.Parse(typeof(ScriptCommandConst.ShowtimeType), this.ActionName);
		// Returning here also skips the character lookup at the end, so CharacterTag is not
		// touched for this type.
		if (Type == ScriptCommandConst.ShowtimeType.TH_MES_CLEAR)
		{
			return;
		}
		switch (Type)
		{
		case ScriptCommandConst.ShowtimeType.TH_OPEN:
		case ScriptCommandConst.ShowtimeType.TH_CLOSE:
			{
				string text;
				if (dictionary.TryGetValue("sync", out text))
				{
					// The comparison is exact: on gives true, while ON or 1 gives false.
					IsSync = (text == "on");
				}
				else IsSync = false;
			}
			break;
		case ScriptCommandConst.ShowtimeType.TH_WAIT:
			this.WaitTime = float.Parse(dictionary["time"], CultureInfo.InvariantCulture);
			break;
		case ScriptCommandConst.ShowtimeType.TH_RAIN:
			this.RainID = int.Parse(dictionary["rain"]);
			{
				string text;
				if (dictionary.TryGetValue("act", out text))
				{
					RainAction = (text == "on");
				}
				else RainAction = false;
			}
			break;
		case ScriptCommandConst.ShowtimeType.TH_FADE:
			{
				string text;
				if (dictionary.TryGetValue("act", out text))
				{
					// act is upper-cased before the check, so in and In both give IN; any other
					// value, such as fade, gives OUT. The time key is required.
					FadeType = ((text.ToUpper() == "IN") ? "IN" : "OUT");
				}
				else FadeType = "OUT";
			}
			this.FadeOutTime = float.Parse(dictionary["time"], CultureInfo.InvariantCulture);
			break;
		case ScriptCommandConst.ShowtimeType.TH_GRAYOUT:
			{
				string text;
				if (dictionary.TryGetValue("grayout", out text))
				{
					GrayoutType = (text == "on");
				}
				else GrayoutType = false;
			}
			break;
		case ScriptCommandConst.ShowtimeType.TH_CHARA_MOTION:
			this.MotionID = int.Parse(dictionary["motion"]);
			{
				string loop;
				// On a miss TryGetValue leaves loop null, and null falls to the default case. So
				// on gives 1, stop gives -1, and missing or any other value gives 0.
				dictionary.TryGetValue("loop", out loop);
				switch (loop)
				{
				case "on":
					MotionLoop = 1;
					break;
				case "stop":
					MotionLoop = -1;
					break;
				default:
					MotionLoop = 0;
					break;
				}
			}
			break;
		case ScriptCommandConst.ShowtimeType.TH_SE_PLAY:
			this.SoundID = int.Parse(dictionary["id"]);
			{
				string loop;
				if (dictionary.TryGetValue("loop", out loop))
				{
					// Sound commands use 1 for true, unlike the on convention of the other flags.
					SoundLoop = (loop == "1");
				}
				else SoundLoop = false;
			}
			{
				string isSync;
				if (dictionary.TryGetValue("sync", out isSync))
				{
					IsSync = (isSync == "1");
				}
				else IsSync = false;
			}
			break;
		case ScriptCommandConst.ShowtimeType.TH_SE_STOP:
			{
				string soundID;
				if (dictionary.TryGetValue("id", out soundID))
				{
					SoundID = int.Parse(soundID);
				}
				else SoundID = 0;
			}
			{
				string fadeOutTime;
				if (dictionary.TryGetValue("fadeout", out fadeOutTime))
				{
					FadeOutTime = float.Parse(fadeOutTime, CultureInfo.InvariantCulture);
				}
				else FadeOutTime = 0f;
			}
			break;
		case ScriptCommandConst.ShowtimeType.TH_BGM_PLAY:
			this.SoundID = int.Parse(dictionary["id"]);
			{
				string loop;
				if (dictionary.TryGetValue("loop", out loop))
				{
					SoundLoop = (loop == "1");
				}
				else SoundLoop = false;
			}
			break;
		case ScriptCommandConst.ShowtimeType.TH_BGM_STOP:
			{
				string fadeOutTime;
				if (dictionary.TryGetValue("fadeout", out fadeOutTime))
				{
					FadeOutTime = float.Parse(fadeOutTime, CultureInfo.InvariantCulture);
				}
				else FadeOutTime = 0f;
			}
			{
				string isSync;
				if (dictionary.TryGetValue("sync", out isSync))
				{
					IsSync = (isSync == "1");
				}
				else IsSync = false;
			}
			break;
		case ScriptCommandConst.ShowtimeType.TH_MES_DELAY:
			{
				string speed;
				// A missing speed or the word nowait gives 0; any other value must be an integer.
				if (dictionary.TryGetValue("speed", out speed) && speed != "nowait")
				{
					Speed = int.Parse(dictionary["speed"]);
				}
				else Speed = 0;
			}
			break;
		case ScriptCommandConst.ShowtimeType.TH_CHARA_ROTATE:
			this.Radian = int.Parse(dictionary["rad"]);
			break;
		// Shared staging keys for character and background commands. Each key is optional and
		// falls back to false, 0 or null, except Position, which keeps its old value when x is
		// absent.
		default:
			{
				string text;
				if (dictionary.TryGetValue("x", out text))
				{
					// Once x is present, y is required; x without y throws KeyNotFoundException.
					this.Position = new IntVector2(int.Parse(text), int.Parse(dictionary["y"]));
				}
			}
			{
				string text;
				if (dictionary.TryGetValue("light", out text))
				{
					SpotLight = (text == "on");
				}
				else SpotLight = false;
			}
			{
				string text;
				if (dictionary.TryGetValue("shadow", out text))
				{
					Shadow = (text == "on");
				}
				else Shadow = false;
			}
			{
				string text;
				if (dictionary.TryGetValue("bg", out text))
				{
					BackGround = text;
				}
				else BackGround = null;
			}
			{
				string text;
				if (dictionary.TryGetValue("face", out text))
				{
					FaceID = int.Parse(text);
				}
				else FaceID = 0;
			}
			{
				string text;
				if (dictionary.TryGetValue("dir", out text))
				{
					// Only an exact uppercase L or R is kept. Any other value, including
					// lowercase, becomes null.
					switch (text)
					{
					case "L":
					case "R":
						Direction = text;
						break;
					default:
						Direction = null;
						break;
					}
				}
				else Direction = null;
			}
			{
				string text;
				if (dictionary.TryGetValue("priority", out text))
				{
					DispPriority = int.Parse(text);
				}
				else DispPriority = 0;
			}
			{
				string text;
				if (dictionary.TryGetValue("offset", out text))
				{
					MotionMoveOffset = (text == "on");
				}
				else MotionMoveOffset = false;
			}
			{
				string text;
				if (dictionary.TryGetValue("speed", out text))
				{
					Speed = int.Parse(text);
				}
				else Speed = 0;
			}
			{
				string text;
				if (dictionary.TryGetValue("sync", out text))
				{
					IsSync = (text == "on");
				}
				else IsSync = false;
			}
			{
				string text;
				if (dictionary.TryGetValue("text", out text))
				{
					Text = text;
				}
				else Text = null;
			}
			{
				string text;
				if (dictionary.TryGetValue("point", out text))
				{
					Point = int.Parse(text);
				}
				else Point = 0;
			}
			{
				string text;
				if (dictionary.TryGetValue("properties", out text))
				{
					PropItemKey = text;
				}
				else PropItemKey = null;
			}
			break;
		}
		// chara is checked first. Only when it is absent is target read, and bg is recognised only
		// from target. A target of main_cast or a sub cast still matches below. For example,
		// target=bg gives bg and chara=sub_cast_1 gives sub_cast_1. An unmatched name leaves
		// CharacterTag unchanged.
		string chara;
		if (!dictionary.TryGetValue("chara", out chara))
		{
			chara = null;
		}
		if (chara == null)
		{
			if (!dictionary.TryGetValue("target", out chara))
			{
				chara = null;
			}
			if (chara == ScriptCommandConst.TargetCharacterType.bg.ToString())
			{
				CharacterTag = ScriptCommandConst.TargetCharacterType.bg;
			}
		}
		if (chara != null)
		{
			if (chara == ScriptCommandConst.TargetCharacterType.main_cast.ToString())
			{
				CharacterTag = ScriptCommandConst.TargetCharacterType.main_cast;
			}
			else if (chara == ScriptCommandConst.TargetCharacterType.sub_cast_1.ToString())
			{
				CharacterTag = ScriptCommandConst.TargetCharacterType.sub_cast_1;
			}
			else if (chara == ScriptCommandConst.TargetCharacterType.sub_cast_2.ToString())
			{
				CharacterTag = ScriptCommandConst.TargetCharacterType.sub_cast_2;
			}
		}
	}
}
