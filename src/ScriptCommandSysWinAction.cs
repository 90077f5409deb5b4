/*
 * Converts a system window script line into a SysWinType. For the two open commands it also reads
 * a message, whose backslash-n pairs become newlines; other types read nothing more.
 */
using System;
using System.Collections.Generic;

public class ScriptCommandSysWinAction : ScriptCommandAction
{
	public ScriptCommandConst.SysWinType Type {
		get;
		private set;
	}

	public string MessageText {
		get;
		private set;
	}
	private string ConvStringToEscape(string msg)
	{
		string result = string.Empty;
		if (msg != string.Empty)
		{
			result = msg.Replace("\\n", "\n");
		}
		return result;
	}
	public override void Parse(Dictionary<string, string> dictionary)
	{
		this.SetActionName(dictionary["actionName"]);
		this.Type = (ScriptCommandConst.SysWinType)Enum.Parse(typeof(ScriptCommandConst.SysWinType), this.ActionName);
		switch (Type)
		{
		case ScriptCommandConst.SysWinType.SW_OPEN:
		{

			string message;

			if (dictionary.TryGetValue("message", out message))
			{

				this.MessageText = message;

			}

			else MessageText = string.Empty;

		}

			// A missing message has already become an empty string, which the conversion returns
			// unchanged.
			this.MessageText = this.ConvStringToEscape(this.MessageText);
			break;
		case ScriptCommandConst.SysWinType.SW_OPEN_NOTICE:
		{

			string message;

			if (dictionary.TryGetValue("message", out message))
			{

				this.MessageText = message;

			}

			else MessageText = string.Empty;

		}

			this.MessageText = this.ConvStringToEscape(this.MessageText);
			break;
		default:
			break;
		}
	}
}
