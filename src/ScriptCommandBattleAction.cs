/*
 * Turns one script line, given as a key/value dictionary, into a typed battle command. Parse reads
 * the required actionName key, converts it to a BattleType, and fills only the properties that
 * type uses; all other properties are left unchanged. Some command types read their own fixed
 * keys. Every other type falls through to the default branch, which reads a shared set of optional
 * unit, position, control, side, AI and UI keys. A missing required key throws
 * KeyNotFoundException from the dictionary indexer, and a non-numeric value throws from int.Parse.
 */
using System;
using System.Collections.Generic;

public class ScriptCommandBattleAction : ScriptCommandAction
{
	public ScriptCommandConst.BattleType Type {
		get;
		private set;
	}

	public string UnitTag {
		get;
		private set;
	}

	public int[] Area {
		get;
		private set;
	}

	public IntVector2 Position {
		get;
		private set;
	}

	public int ControlID {
		get;
		private set;
	}

	public int DirID {
		get;
		private set;
	}

	public int AiID {
		get;
		private set;
	}

	public string SideName {
		get;
		private set;
	}

	public int Percent {
		get;
		private set;
	}

	public int TimeMs {
		get;
		private set;
	}

	public bool Flag {
		get;
		private set;
	}

	public int Value {
		get;
		private set;
	}

	public string UIType {
		get;
		private set;
	}

	public int BuffID {
		get;
		private set;
	}

	public int AbilityID {
		get;
		private set;
	}

	public int WinConRuleID {
		get;
		private set;
	}

	public string CharacterName {
		get;
		private set;
	}

	public int Face {
		get;
		private set;
	}

	public string Message {
		get;
		private set;
	}

	public string CameraMode {
		get;
		private set;
	}
	public override void Parse(Dictionary<string, string> dictionary)
	{
		this.SetActionName(dictionary["actionName"]);
		// Enum.Parse is case-sensitive and throws ArgumentException for a name it does not know; a
		// numeric string such as "3" is accepted and cast to that underlying value.
		this.Type = (ScriptCommandConst.BattleType)Enum.Parse(typeof(ScriptCommandConst.BattleType), this.ActionName);
		switch (this.Type)
		{
		// These commands carry no parameters, so only Type is set.
		case ScriptCommandConst.BattleType.BTL_START:
		case ScriptCommandConst.BattleType.BTL_TUTORIAL_START:
		case ScriptCommandConst.BattleType.BTL_PAUSE:
		case ScriptCommandConst.BattleType.BTL_TUTORIAL_PAUSE:
		case ScriptCommandConst.BattleType.BTL_WAVE_WIN:
		case ScriptCommandConst.BattleType.BTL_WAVE_LOSE:
			break;
		case ScriptCommandConst.BattleType.BTL_CHANGE_VICTORY_CON:

		{

			// vic_con is required; unit_tag is optional and becomes null when absent.
			this.WinConRuleID = int.Parse(dictionary["vic_con"]);

			string unitTag;

			if (dictionary.TryGetValue("unit_tag", out unitTag))
			{

				UnitTag = unitTag;

			}

			else UnitTag = null;

		}

			break;
		case ScriptCommandConst.BattleType.BTL_CHANGE_VICTORY_TEXT:
			this.Message = dictionary["text"];
			break;
		case ScriptCommandConst.BattleType.BTL_CHANGE_REMAIN:
			this.TimeMs = int.Parse(dictionary["time"]);
			break;
		case ScriptCommandConst.BattleType.BTL_SIGNAL_GRID:
			{

				string area;

				// When area is absent, Area is left as it was. RemoveEmptyEntries drops blank
				// items, so "3,,5" becomes [3, 5].
				if (dictionary.TryGetValue("area", out area))
				{

					string[] array = area.Split(new char[]
					{

						','

					}, StringSplitOptions.RemoveEmptyEntries);

					this.Area = Array.ConvertAll<string, int>(array, (string value) => {

						return int.Parse(value);

					});

				}

			}

			break;
		case ScriptCommandConst.BattleType.BTL_DIALOG:
			this.CharacterName = dictionary["chara"];
			this.Face = int.Parse(dictionary["face"]);
			this.Message = dictionary["text"];
			break;
		case ScriptCommandConst.BattleType.BTL_CHANGE_CAMERA:
			this.CameraMode = dictionary["mode"];
			break;
		default:
		{

			string unitTag;

			if (dictionary.TryGetValue("unit_tag", out unitTag))
			{

				UnitTag = unitTag;

			}

			else UnitTag = null;

		}

		{

			string text;

			// x is optional, but once x is present y becomes required: x without y throws
			// KeyNotFoundException.
			if (dictionary.TryGetValue("x", out text))
			{

				this.Position = new IntVector2(int.Parse(text), int.Parse(dictionary["y"]));

			}

		}

		{

			string text;

			if (dictionary.TryGetValue("ctrl_id", out text))
			{

				ControlID = int.Parse(text);

			}

			else ControlID = 0;

		}

		{

			string text;

			if (dictionary.TryGetValue("dir_id", out text))
			{

				DirID = int.Parse(text);

			}

			else DirID = 0;

		}

		{

			string text;

			if (dictionary.TryGetValue("per", out text))
			{

				Percent = int.Parse(text);

			}

			else Percent = 0;

		}

		{

			string text;

			if (dictionary.TryGetValue("side", out text))
			{

				SideName = text;

			}

			else SideName = null;

		}

		{

			string text;

			if (dictionary.TryGetValue("ai_id", out text))
			{

				AiID = int.Parse(text);

			}

			else AiID = 0;

		}

		{

			string text;

			if (dictionary.TryGetValue("flag", out text))
			{

				// Any nonzero integer counts as true, so "2" gives true and "0" gives false.
				Flag = (int.Parse(text) != 0);

			}

			else Flag = false;

		}

			{

				string text;

				if (dictionary.TryGetValue("val", out text))
				{

					Value = int.Parse(text);

				}

				else Value = 0;

			}

			{

				string text;

				if (dictionary.TryGetValue("uitype", out text))
				{

					UIType = text;

				}

				else UIType = null;

			}
			// Both enchant types come through the default branch, so they also read the shared
			// keys. buff or ability is required only for its own type.
			if (this.Type == ScriptCommandConst.BattleType.BTL_ENCHANT_BUFF)
			{
				this.BuffID = int.Parse(dictionary["buff"]);
			}
			else if (this.Type == ScriptCommandConst.BattleType.BTL_ENCHANT_ABILITY)
			{
				this.AbilityID = int.Parse(dictionary["ability"]);
			}
			break;
		}
	}
}
