/*
 * Turns script text into a ParsedScript: a chain of command actions plus a table of named action
 * lists. ParseScript reads lines through GetNextLine, which trims them and skips blank and comment
 * lines. It splits tag lines into a name and attribute pairs with ConvertLine and picks an action
 * class from the name. Block commands such as IF, SWITCH, LIPS, event routines and label sections
 * read their following lines from the same reader and parse their bodies by calling ParseScript
 * again on the collected text. Each top-level action is linked as the next action of the one
 * before it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScriptParser : MonoBehaviour
{
	/// <summary>
	/// 入力されてきたスクリプトの文字列を受け取りパースして、アクションに変換する。
	/// </summary>
	public static ParsedScript ParseScript(string scriptText)
	{
		Debug.Log("Loaded ScriptText \n" + scriptText);
		// Null becomes empty text. The recursive calls rely on this: collected bodies start as
		// null and stay null when a block has no lines.
		StringReader reader = new StringReader(scriptText ?? string.Empty);
		ParsedScript retParsedScript = new ParsedScript();
		List<ScriptCommandAction> retActionList = new List<ScriptCommandAction>();

		// Maps label name to its action list; only label sections fill it.
		Dictionary<string, List<ScriptCommandAction>> retLabelActions = new Dictionary<string, List<ScriptCommandAction>>();

		while(true)
		{
			string parseLine = GetNextLine(reader);

			Debug.Log(parseLine);

			// End of text ends the loop. GetNextLine never returns an empty string, so reading
			// parseLine[0] is always in range.
			if(parseLine == null)
			{
				break;
			}
			
			if(parseLine[0] == ScriptCommandConst.TagStart)
			{
				Dictionary<string, string> lineDictionary = ConvertLine(parseLine);
				string actionName = lineDictionary["actionName"];
				ScriptCommandAction action = null;

				// Order matters: prefix tests run top to bottom, so a name that matches an earlier
				// prefix never reaches a later branch; IF_ names are kept out of the IF test.
				if(actionName.StartsWith(ScriptCommandConst.MessageType.MES.ToString()))
				{
					action = new ScriptCommandMessageAction(); 
				}
				else if(actionName.StartsWith("SN_"))
				{
					action = new ScriptCommandScenarioAction();
				}
				else if(actionName.StartsWith("SW_"))
				{
					action = new ScriptCommandSysWinAction();
				}
				else if(actionName.StartsWith(ScriptCommandConst.ImageType.IMG.ToString())
				        || actionName.IndexOf("GEOLABEL") != -1
				        || actionName.IndexOf("SKIP") != -1
				        )
				{
					// Names that contain GEOLABEL or SKIP anywhere, not only as a prefix, become
					// image actions unless an earlier branch already matched.
					action = new ScriptCommandImageAction();
				}
				else if(actionName.StartsWith(ScriptCommandConst.BranchType.IF.ToString()) && !actionName.StartsWith("IF_"))
				{
					// ConvertBranch reads the THEN and ELSE lines that follow from the same
					// reader, so the main loop resumes after the whole block.
					action = ConvertBranch(lineDictionary, reader);
				}
				else if(actionName.StartsWith(ScriptCommandConst.ShowtimeBranchType.SWITCH.ToString()))
				{
					action = ConvertShowtimeBranch(lineDictionary, reader);
				}
				else if(actionName.StartsWith(ScriptCommandConst.ShowtimeBranchType.CASE.ToString()) 
					|| actionName == ScriptCommandConst.ShowtimeBranchType.DEFAULT.ToString())
				{
					// A CASE or DEFAULT line read at top level becomes a showtime branch built
					// with 0. This is also how the CASE opening line inside a collected CASE body
					// is parsed.
					action = new ScriptCommandShowtimeBranchAction(0);
				}
				else if(actionName.StartsWith(ScriptCommandConst.LIPSType.LIPS.ToString()))
				{
					action = convertLIPS(lineDictionary, reader);
				}
				else if(actionName == ScriptCommandConst.ControllType.JUMP.ToString()
				        || actionName == ScriptCommandConst.ControllType.GOSUB.ToString()
				        || actionName == ScriptCommandConst.ControllType.ENDSUB.ToString()
				        || actionName == ScriptCommandConst.ControllType.WAIT.ToString())
				{
					action = new ScriptCommandControlAction();
				}
				else if(actionName == ScriptCommandConst.SoundType.SE_PLAY.ToString()
						|| actionName == ScriptCommandConst.SoundType.SE_STOP.ToString()
						|| actionName == ScriptCommandConst.SoundType.BGM_PLAY.ToString()
						|| actionName == ScriptCommandConst.SoundType.BGM_STOP.ToString()
						|| actionName == ScriptCommandConst.SoundType.VOICE.ToString())
				{
					action = new ScriptCommandSoundAction();
				}
				else if(actionName == ScriptCommandConst.FunctionType.GET_LOVE_LV.ToString()
						|| actionName == ScriptCommandConst.FunctionType.GET_EVENT_STAT.ToString()
						|| actionName == ScriptCommandConst.FunctionType.RESULT_COPY.ToString()
						|| actionName == ScriptCommandConst.FunctionType.SET_VAL.ToString()
						|| actionName == ScriptCommandConst.FunctionType.ADD_VAL.ToString()
						|| actionName == ScriptCommandConst.FunctionType.SUB_VAL.ToString())
				{
					action = new ScriptCommandFunctionAction();
				}
				else if(actionName.StartsWith("BTL_"))
				{
					action = new ScriptCommandBattleAction();
				}
				else if(actionName.StartsWith("ON_") || actionName.StartsWith("IF_"))
				{
					// IF_ names arrive here as trigger actions, because the IF branch above
					// excludes them.
					action = new ScriptCommandTriggerAction();
				}
				else if(actionName.StartsWith("EVENT_ROUTINE"))
				{
					// 処理開始して次の行から強制読み込み。
					string s = null;
					// Collects raw lines up to a lowercase [/event_routine line or the end of
					// text. The closing line itself is discarded.
					while(true)
					{
						string line = GetNextLine(reader);
						if(line == null || line.StartsWith("[/event_routine"))
						{
							break;
						}
						s += line + "\n";
					}
					
					ParsedScript tmpScript = ParseScript(s);
					List<ScriptCommandTriggerAction> triggerList = new List<ScriptCommandTriggerAction>();
					List<ScriptCommandBranchAction> branchList = new List<ScriptCommandBranchAction>();
					
					// Keeps only trigger and branch actions from the nested script; other commands
					// and any labels inside the routine are dropped.
					for(int i = 0; i < tmpScript.ScriptCommandActions.Count; ++i)
					{
						if(tmpScript.ScriptCommandActions[i] is ScriptCommandTriggerAction)
						{
							triggerList.Add((ScriptCommandTriggerAction)tmpScript.ScriptCommandActions[i]);
						}
						else if(tmpScript.ScriptCommandActions[i] is ScriptCommandBranchAction)
						{
							branchList.Add((ScriptCommandBranchAction)tmpScript.ScriptCommandActions[i]);
						}
					}
					action = new ScriptCommandEventAction(triggerList, branchList);
				}
				else if(actionName.StartsWith("TH_"))
				{
					action = new ScriptCommandShowtimeAction();
				}
				else if(actionName.StartsWith("T_"))
				{
					action = new ScriptCommandTutorialAction();
				}
				else
				{
					//存在しないアクションだよ!! 
				}

				// An unknown name leaves action null, and the line is skipped without error.
				if(action != null)
				{
					action.Parse(lineDictionary);
					if(0 < retActionList.Count)
					{
						// Links the previous action to this one, so the list also forms a forward
						// chain starting at its first element.
						retActionList[retActionList.Count - 1].SetNextAction(action);
					}
					retActionList.Add(action);
				}
			}
			else if(parseLine[0] == ScriptCommandConst.LabelStart)
			{
				// A label section runs to a line starting with [endsub or to the end of text. Each
				// '*' line closes the current label and opens the next. For example, *A, two
				// lines, *B, one line, then [endsub] gives entries A and B.
				Dictionary<string, string> lineDictionary = ConvertLine(parseLine);
				string actionName = lineDictionary["actionName"];
				string parseText = null;
				ParsedScript tmpScript = null;
				
				while(true)
				{
					string line = GetNextLine(reader);
					if(line == null || line.StartsWith("[endsub"))
					{
						break;
					}
					
					if(line.StartsWith("*"))
					{
						tmpScript = ParseScript(parseText);
						Debug.Log("ラベル名:" + actionName + "を追加します.");
						// Dictionary.Add throws if two labels share a name.
						retLabelActions.Add(actionName, tmpScript.ScriptCommandActions);
						
						lineDictionary = ConvertLine(line);
						actionName = lineDictionary["actionName"];
						parseText = null;
						continue;
					}
					parseText += line + "\n";
				}

				tmpScript = ParseScript(parseText);
				// The last open label is stored here after the loop. The [endsub line has already
				// been consumed.
				retLabelActions.Add(actionName, tmpScript.ScriptCommandActions);
			}
			else 
			{
				//存在しないアクションだよ!! 
			}
		}

		retParsedScript.ScriptCommandActions = retActionList;
		retParsedScript.LabelActions = retLabelActions;
		return retParsedScript;
	}
	
	/// <summary>
	/// 次行を読み込む。空行、または行の最初がコメント記号の場合は次行を読み込む。
	/// </summary>
	private static string GetNextLine(StringReader scriptReader)
	{
		// Recurses past blank and comment lines, so it returns null only at the end of text and
		// otherwise a trimmed, non-empty line.
		string retString = scriptReader.ReadLine();
		if(!string.IsNullOrEmpty(retString))
		{
			retString = retString.Trim();
		}

		if(retString != null)
		{
			if(retString.Length <= 0 || retString[0] == ScriptCommandConst.CommentStart)
			{
				retString = GetNextLine(scriptReader);
			}
		}

		return retString;
	}

	/// <summary>
	/// 行の文字列を解析して、タグ名、属性名、属性値の辞書に変換する。
	/// </summary>
	private static Dictionary<string, string> ConvertLine(string line)
	{
		Dictionary<string, string> retDictionary = new Dictionary<string, string>();
		List<string> parseStringList = new List<string>();
		const string spaceChar = " ";

		string lineRelseaseChar = line.Replace("\"", string.Empty);
		// Counts spaces, then subtracts one per pair of quote characters. For example, [mes a="x"
		// b="y"] has 2 spaces and 4 quotes, giving 0. Any extra space, such as one inside a quoted
		// value, makes the count positive.
		int faultCount = line.Length - line.Replace(spaceChar, string.Empty).Length;
		faultCount -= (line.Length - lineRelseaseChar.Length) / 2;// スクリプト上の規約ミス（半角スペース）を抜いて、判定を底上げする。

		// Label lines starting with '*' never take this path. Here the name is cut at the first
		// space and the rest is split with the same separators.
		if(0 < faultCount && !line.StartsWith("*"))// セリフの先頭に半角スペースが挿入されているミス。
		{
			Debug.LogWarning("規約違反な半角スペースが" + faultCount + "存在します.");
			int spaceIndex = line.IndexOf(' ');
			
			// Drops the leading bracket; for example, "[mes text=..." gives "mes".
			parseStringList.Add(line.Substring(1, spaceIndex - 1));
			char[] _sepa = new char[] { '[', ']', ' ', '=', '\"', '*' };
			line = line.Substring(spaceIndex);
			List<string> subList = line.Split(_sepa, System.StringSplitOptions.RemoveEmptyEntries).ToList();
			for(int i = 0; i < subList.Count; ++i)
			{
				int leftSpaceIndex = subList[i].IndexOf(' ');
				int rightSpaceIndex = subList[i].LastIndexOf(' ');
				if(leftSpaceIndex != -1)
				{
					subList[i] = subList[i].Substring(1, subList[i].Length - 1);
				}
				
				if(rightSpaceIndex != -1 && rightSpaceIndex != leftSpaceIndex)
				{
					subList[i] = subList[i].Substring(0, subList[i].Length);
				}
				
				parseStringList.Add(subList[i]);
			}
		}
		else
		{
			char[] _sepa = new char[] { '[', ']', ' ', '=', '\"', '*' };
			// Splits on brackets, spaces, '=', quotes and '*' and drops empty pieces. For example,
			// [mes a="x" b="y"] becomes mes, a, x, b, y.
			parseStringList = line.Split(_sepa, System.StringSplitOptions.RemoveEmptyEntries).ToList();
		}
		
		
		// The first token, upper-cased, becomes actionName, and the remaining tokens are read as
		// key and value pairs with their case kept. A repeated key makes Add throw.
		retDictionary.Add("actionName", parseStringList[0].ToUpper());
		for(int i = 1; i < parseStringList.Count; i += 2)
		{
			retDictionary.Add(parseStringList[i], parseStringList[i + 1]);
		}
		
		return retDictionary;
	}

	/// <summary>
	/// 選択肢命令を解析して、リスト化する。
	/// </summary>
	private static ScriptCommandLIPSAction convertLIPS(Dictionary<string, string> lineDictionary, StringReader scriptReader)
	{
		ScriptCommandLIPSAction retAction = new ScriptCommandLIPSAction();
		#region 処理
		while(true)
		{
			string line = GetNextLine(scriptReader);
			// Reads up to the closing LIPS tag. Only LIPSSELECT lines become choices, and other
			// lines inside are ignored. Both tag tests are case-sensitive.
			if(line.StartsWith("[/" + ScriptCommandConst.LIPSType.LIPS.ToString()))
			{
				break;
			}
			
			if(line.StartsWith("[" + ScriptCommandConst.LIPSType.LIPSSELECT.ToString()))
			{
				Dictionary<string, string> tmpLineDictionary = ConvertLine(line);
				retAction.AddSelect(tmpLineDictionary);
			}
		}
		#endregion

		return retAction;
	}

	/// <summary>
	/// 条件分岐命令を解析して、リスト化する。
	/// </summary>
	private static ScriptCommandBranchAction ConvertBranch(Dictionary<string, string> lineDictionary, StringReader scriptReader)
	{
		ScriptCommandBranchAction retAction = new ScriptCommandBranchAction();
		
		// Only the exact name IF is expanded. Other IF-prefixed names return an empty branch
		// action without reading any lines.
		if(lineDictionary["actionName"].ToString() == ScriptCommandConst.BranchType.IF.ToString())
		{
			// THEN
			string line = GetNextLine(scriptReader).ToUpper();
			
			if(line.StartsWith("[THEN"))
			{
				string parseLine = null;
				while(true)
				{
					line = GetNextLine(scriptReader);
					
					if(line.ToUpper().StartsWith("[/THEN"))
					{
						break;
					}
					parseLine += line + "\n";
				}
				ParsedScript ps = ParseScript(parseLine);
				retAction.SetLabelTrue(ps.ScriptCommandActions);
			}
			// ELSE
			line = GetNextLine(scriptReader).ToUpper();
			
			if(line.StartsWith("[ELSE"))
			{
				string parseLine = null;
				while(true)
				{
					line = GetNextLine(scriptReader);
					
					if(line.ToUpper().StartsWith("[/ELSE"))
					{
						break;
					}
					parseLine += line + "\n";
				}
				ParsedScript ps = ParseScript(parseLine);
				retAction.SetLabelFalse(ps.ScriptCommandActions);
			}
			
			// Starts from the last line read and skips forward to [/IF. For example, IF, a THEN
			// block, then [/IF] stops immediately, because the ELSE test already read [/IF].
			while(true)
			{
				if(line.StartsWith("[/IF"))
				{
					break;
				}
				line = GetNextLine(scriptReader).ToUpper();
			}
		}
		return retAction;
	}
	
	/// <summary>
	/// ShowTime条件分岐命令を解析して、リスト化する。
	/// </summary>
	private static ScriptCommandShowtimeBranchAction ConvertShowtimeBranch(Dictionary<string, string> lineDictionary, StringReader scriptReader)
	{
		// Built with 8. Cases are stored at offsets counted from 0 in the order they appear.
		ScriptCommandShowtimeBranchAction retAction = new ScriptCommandShowtimeBranchAction(8);

		int offset = 0;
		if(lineDictionary["actionName"] == ScriptCommandConst.ShowtimeBranchType.SWITCH.ToString())
		{
			string line = null;

			// CASE
			while(true)
			{
				line = GetNextLine(scriptReader);
				
				if(line.StartsWith("[CASE"))
				{
					// Unlike the THEN and DEFAULT bodies, the CASE opening line is included in the
					// collected text, so the nested parse starts with a CASE action.
					string parseLine = line + "\n";

					while(true)
					{
						line = GetNextLine(scriptReader);
						
						if(line.StartsWith("[/CASE"))
						{
							break;
						}
						parseLine += line + "\n";

					}
					ParsedScript ps = ParseScript(parseLine);
					retAction.SetLabelCase(offset, ps.ScriptCommandActions);
					offset++;
				}
				else
				{
					// The first line that does not start with [CASE ends the loop and is then
					// tested for DEFAULT. Tag tests in this method are case-sensitive.
					break;
				}

			}
			
			// DEFAULT
			if(line.StartsWith("[DEFAULT"))
			{
				string parseLine = null;
				while(true)
				{
					line = GetNextLine(scriptReader);
					
					if(line.StartsWith("[/DEFAULT"))
					{
						break;
					}
					parseLine += line + "\n";
				}
				ParsedScript ps = ParseScript(parseLine);
				retAction.SetLabelDefault(ps.ScriptCommandActions);
			}

			// Skips forward from the last line read until a [/SWITCH line.
			while(true)
			{
				if(line.StartsWith("[/SWITCH"))
				{
					break;
				}
				line = GetNextLine(scriptReader);
			}
		}

		return retAction;
	}
}
