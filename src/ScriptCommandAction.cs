/*
 * Turns the attribute dictionary of one script tag into a typed command object. Each subclass's
 * Parse reads the tag name from the "actionName" key and converts it with Enum.Parse into a
 * ScriptCommandConst member, so an unknown name throws. Keys read with the indexer are required
 * and throw KeyNotFoundException when absent, while TryGetValue keys fall back to null, 0 or a
 * listed default. Parsed commands can be chained through SetNextAction and collected in
 * ParsedScript. Branch and event commands also hold lists of commands that are attached after
 * Parse through their setters or constructor.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Holds the parsed commands both as one ordered list and as lists keyed by label name.
/// </summary>
public class ParsedScript
{
	public List<ScriptCommandAction> ScriptCommandActions{ get;set; }
	public Dictionary<string, System.Collections.Generic.List<ScriptCommandAction>> LabelActions{ get;set; }
}
/// <summary>
/// Base of every command; subclasses fill their own properties in Parse, while name, label and
/// successor are set through the setters below.
/// </summary>
public abstract class ScriptCommandAction
{
	public void SetActionName( string actionName )
	{
		ActionName = actionName;
	}

	public void SetLabel ( string labelName )
	{
		LabelName = labelName;
	}

	/// <summary>
	/// Links this command to the one that follows it, so a sequence can be walked without the list.
	/// </summary>
	public void SetNextAction( ScriptCommandAction action )
	{
		NextAction = action;
	}

	/// <summary>
	/// Receives every attribute of one tag as strings, with the tag name under "actionName".
	/// </summary>
	public abstract void Parse( Dictionary<string, string> dictionary );

	protected string LabelName{ get; private set; }

	public string ActionName { get; private set; }
	public ScriptCommandAction NextAction { get; private set; }
}

/// <summary>
/// Script command message action.
/// [mes text="ここは港街『湊』。[br]日々、艦の捜索を行っている。"][/mes]
/// </summary>
public class ScriptCommandMessageAction : ScriptCommandAction
{
	public ScriptCommandConst.MessageType Type;

	/// <summary>
	/// MES_CLEAR reads nothing else, so its text, timing and TextList keep their defaults.
	/// </summary>
	public override void Parse(
		Dictionary<string, string> dictionary )
	{
		SetActionName( dictionary[ "actionName" ] );

		// Enum.Parse is case-sensitive here, so "mes" throws while "MES" parses.
		Type = (ScriptCommandConst.MessageType)System.Enum.Parse( typeof( ScriptCommandConst.MessageType ), ActionName );
		IsClear = false;

		if( ActionName == ScriptCommandConst.MessageType.MES_CLEAR.ToString() ){
			IsClear = true;
		} else {
			Text = dictionary.TryGetValue( "text", out var t ) ? t : null;
			// time, face and speed are parsed with int.Parse, so a non-numeric value throws
			// FormatException.
			ShakeTime = dictionary.TryGetValue( "time", out var time ) ? int.Parse( time ) : 0;
			ChangeCharacter = dictionary.TryGetValue( "chara", out var f1 ) ? f1 : null;
			Face = dictionary.TryGetValue( "face", out var f2 ) ? int.Parse( f2 ) : 0;
			DelayTime = 0;
			// A speed of "nowait" leaves DelayTime at 0, the same as omitting the key; any other
			// value must be an integer.
			if( dictionary.TryGetValue( "speed", out var s ) )
			{
				if( s != "nowait" )
					DelayTime = int.Parse( s );
			}

			// Without a text key TextList stays null, so callers must check it before use.
			if( Text != null )
			{
				TextList = new List<SubText>();
				SetConvertMessage( Text );
			}
		}
	}
	public string Text { get; private set; }

	public bool IsClear { get; private set; }

	public int DelayTime { get; private set; }

	public int ShakeTime { get; private set; }

	public string ChangeCharacter { get; private set; }
	public int Face { get; private set; }

	public List<SubText> TextList { get; private set; }

	/// <summary>
	/// Splits a message into runs that each carry the colour in force. Example:
	/// "a&lt;RGB:f00&gt;b&lt;/RGB&gt;c" splits into "a", "RGB:f00", "b", "/RGB", "c" and yields "a"
	/// (no colour), "b" (colour "f00"), "c" (no colour).
	/// </summary>
	void SetConvertMessage( string message )
	{
		List<SubText> subTextList = new List<SubText>();

		char[] tagMatchChar = { '[', ']', '<', '>' };

		// Brackets are dropped and empty pieces removed, so a tag and plain text look alike
		// afterwards; tokens are classified by content alone.
		string[] textArray = message.Split( tagMatchChar, System.StringSplitOptions.RemoveEmptyEntries );

		string nowColor = null;

		// 文字操作
		for( int i = 0; i < textArray.Length; i++ )
		{
			SubText subText = new SubText();
			subText.SetColor( nowColor );
			subText.SetText( textArray[i] );

			// "br" becomes a line break and "me" becomes a fixed Japanese word; both keep the
			// current colour.
			if( subText.Text == "br" )
			{
				subText.SetText( "\n" );
			}
			else if( subText.Text == "me" )
			{
				subText.SetText( "わたし" );
			}
			else if( 0 < subText.Text.IndexOf( ':' ) )
			{
				nowColor = subText.Text.Substring( subText.Text.IndexOf( ':' ) + 1 );
				continue;
			}
			else if( subText.Text == "/RGB" )
			{
				nowColor = null;
				continue;
			}

			subTextList.Add( subText );
		}

		TextList = subTextList;
	}

	/// <summary>
	/// Replaces the text after parsing and rebuilds TextList the same way as Parse; returning this
	/// allows chained calls.
	/// </summary>
	public ScriptCommandMessageAction SetMessage( string message )
	{
		Text = message;

		if( Text != null )
		{
			TextList = new List<SubText>();
			SetConvertMessage( Text );
		}

		return this;
	}

	/// <summary>
	/// One run of message text with its colour, null meaning no colour.
	/// </summary>
	public class SubText
	{
		public string Text { get; private set; }

		public void SetText( string setText )
		{
			Text = setText;
		}

		public string Color { get; private set; }

		public void SetColor( string setColor )
		{
			Color = setColor;
		}
	}
}

/// <summary>
/// Script command image action.
/// [img_bg_show bg="bg_st01"][/img_bg_show]
/// [img_ch_face chara="c01" face="2"][/img_ch_face]
/// </summary>
public class ScriptCommandImageAction : ScriptCommandAction
{
	public override void Parse(
		Dictionary<string, string> dictionary )
	{
		SetActionName( dictionary[ "actionName" ] );
		Type = (ScriptCommandConst.ImageType)System.Enum.Parse( typeof( ScriptCommandConst.ImageType ), ActionName );

		// SHOW_SKIP and HIDE_SKIP read no further keys, so every other property keeps its default
		// value.
		if( Type == ScriptCommandConst.ImageType.SHOW_SKIP )
		{
			return;
		}

		if( Type == ScriptCommandConst.ImageType.HIDE_SKIP )
		{
			return;
		}

		// Only IMG_SHOW sets IsDisplayLayer; other types leave it false.
		if( ActionName == ScriptCommandConst.ImageType.IMG_SHOW.ToString() )
		{
			IsDisplayLayer = true;
		}

		BackGround = dictionary.TryGetValue( "bg", out var b ) ? b : null;
		FadeType = dictionary.TryGetValue( "fade", out var f ) ? f : null;
		ChangeCharacter = dictionary.TryGetValue( "chara", out var c ) ? c : null;
		dictionary.TryGetValue( "pos", out var p );
		Position = ScriptCommandConst.CharacterPosition.center;
		// A missing pos or "center" gives center and "left" gives left; any other value, including
		// misspellings, gives right.
		if( p == null || p == ScriptCommandConst.CharacterPosition.center.ToString() )
		{
			Position = ScriptCommandConst.CharacterPosition.center;
		}
		else if( p == ScriptCommandConst.CharacterPosition.left.ToString() )
		{
			Position = ScriptCommandConst.CharacterPosition.left;
		}
		else
		{
			Position = ScriptCommandConst.CharacterPosition.right;
		}
		FaceType = dictionary.TryGetValue( "face", out var face ) ? int.Parse( face ) : 0;
		// The layer name is uppercased, so "bg" and "BG" give the same value.
		Layer = dictionary.TryGetValue( "layer", out var l ) ? l.ToUpper() : null;
		Light = dictionary.TryGetValue( "light", out var li ) ? int.Parse( li ) : 0;
		// TryGetValue runs first, but for SHOW_GEOLABEL the integer parse is skipped and ShakeTime
		// stays 0, because that type's time can be fractional.
		ShakeTime = dictionary.TryGetValue( "time", out var time ) && Type != ScriptCommandConst.ImageType.SHOW_GEOLABEL ? int.Parse( time ) : 0;

		switch( Type )
		{
			case ScriptCommandConst.ImageType.SHOW_GEOLABEL:
			{
				ShowName = dictionary.TryGetValue( "text", out var t ) ? t : string.Empty;
				// The "time" key is the hold time here, parsed as a float; ShakeTime skips it.
				HoldTime = dictionary.TryGetValue( "time", out var hold ) ? float.Parse( hold, CultureInfo.InvariantCulture ) : 0;
				break;
			}
			default:
				break;
		}

		if( Type == ScriptCommandConst.ImageType.IMG_EV_SHOW )
		{
			// The event image stays shown unless show is exactly "false"; a missing key also means
			// shown.
			ShowFlag = dictionary.TryGetValue( "show", out var show ) ? show != "false" : true;
			if( ShowFlag )
			{
				// The mask is used only for the exact value "on".
				ShouldShowMask = dictionary.TryGetValue( "mask", out var mask ) && mask == "on" ? true : false;
				SetPoint = Vector2.zero;
				// The point is set only when both x and y are present; one coordinate alone leaves
				// it at zero.
				if( dictionary.TryGetValue( "x", out var px ) &&
					dictionary.TryGetValue( "y", out var py ) )
				{
					SetPoint = new Vector2(
						float.Parse( px, CultureInfo.InvariantCulture ),
						float.Parse( py, CultureInfo.InvariantCulture )
					);
				}
				Scale = dictionary.TryGetValue( "scale", out var s ) ? float.Parse( s, CultureInfo.InvariantCulture ) : 1.0f;
				// keyname overwrites any background read earlier from bg.
				BackGround = dictionary.TryGetValue( "keyname", out var bg ) ? bg : null;
			}
		}
	}

	public ScriptCommandConst.ImageType Type { get; private set;}

	public string BackGround{ get; private set; }

	public string FadeType{ get; private set; }

	public string ChangeCharacter{ get; private set; }

	public ScriptCommandConst.CharacterPosition Position{ get; private set; }

	public int FaceType{ get; private set; }

	public string Layer{ get; private set; }

	public int Light{ get; private set; }

	public int ShakeTime{ get; private set; }

	public bool IsDisplayLayer{ get ; private set; }

	public string ShowName { get; private set; }

	public float HoldTime { get; private set; }

	public Vector2 SetPoint{ get ; private set; }

	public float Scale{ get ; private set; }

	public bool ShowFlag{ get ; private set; }

	public bool ShouldShowMask{ get ; private set; }
}

/// <summary>
/// Script command sound action.
/// </summary>
public class ScriptCommandSoundAction : ScriptCommandAction
{
	/// <summary>
	/// Only VOICE skips sync, fadeout and loop; its ID is still read.
	/// </summary>
	public override void Parse(
		Dictionary<string, string> dictionary )
	{
		SetActionName( dictionary[ "actionName" ] );

		Type = (ScriptCommandConst.SoundType)System.Enum.Parse( typeof( ScriptCommandConst.SoundType ), ActionName );
		if ( ActionName != ScriptCommandConst.SoundType.VOICE.ToString() )
		{
			// Flags are true only for the string "1"; "true" or "yes" give false.
			IsSync = dictionary.TryGetValue( "sync", out var s ) ? s == "1" : false;
			FadeOutTime = dictionary.TryGetValue( "fadeout", out var f ) ? int.Parse( f ) : 0;
			IsLoop = dictionary.TryGetValue( "loop", out var l ) ? l == "1" : false;
		}
		ID = dictionary.TryGetValue( "id", out var id ) ? id : null;
	}

	public ScriptCommandConst.SoundType Type { get ; private set; }

	public string ID { get; private set; }

	public bool IsSync { get; private set; }

	public int FadeOutTime { get; private set; }

	public bool IsLoop;
}


/// <summary>
/// Script command control action.
/// </summary>
public class ScriptCommandControlAction : ScriptCommandAction
{
	public override void Parse( Dictionary<string, string> dictionary )
	{
		SetActionName( dictionary[ "actionName" ] );

		Type = (ScriptCommandConst.ControllType)System.Enum.Parse( typeof( ScriptCommandConst.ControllType ), ActionName );
		// The jump label is uppercased, as option labels are in LIPSSelect.
		Label = dictionary.TryGetValue( "label", out var  l ) ? l.ToUpper() : null;
		// The time is given in milliseconds and stored in seconds: "1500" becomes 1.5f.
		Time = dictionary.TryGetValue( "time", out var t ) ? float.Parse( t, CultureInfo.InvariantCulture ) / 1000f : 0;
	}

	public ScriptCommandConst.ControllType Type { get ; private set; }

	public string Label { get ; private set; }

	public float Time { get; private set; }
}

/// <summary>
/// Script command action.
/// </summary>
public class ScriptCommandBranchAction : ScriptCommandAction
{
	public override void Parse(
		Dictionary<string, string> dictionary )
	{
		SetActionName( dictionary[ "actionName" ] );

		Type = (ScriptCommandConst.BranchType)System.Enum.Parse( typeof( ScriptCommandConst.BranchType ), ActionName );

		// Braces split the operand into a value and an optional tag: "count{a}" gives "count" and
		// "a", while "{5}" gives only "5". An empty val_L leaves no pieces, and valL[0] then
		// throws.
		var valL = dictionary[ "val_L" ].Split( new char[]{ '{', '}' }, System.StringSplitOptions.RemoveEmptyEntries );
		ValueLeft = valL[ 0 ];
		if( 1 < valL.Length )
		{
			ValueLeftTag = valL[ 1 ];
		}

		var valR = dictionary[ "val_R" ].Split( new char[]{ '{', '}' }, System.StringSplitOptions.RemoveEmptyEntries );
		ValueRight = valR[ 0 ];
		if( 1 < valR.Length )
		{
			ValueRightTag = valR[ 1 ];
		}

		// compare, val_L and val_R are required keys.
		Rule = dictionary[ "compare" ];
	}

	public ScriptCommandConst.BranchType Type { get ; private set; }

	public string ValueLeft { get ; private set; }
	public string ValueLeftTag { get ; private set; }

	public string ValueRight { get ; private set; }
	public string ValueRightTag { get ; private set; }

	public string Rule { get ; private set; }

	/// <summary>
	/// LabelTrue and LabelFalse stay null until the setters below attach the command lists for each
	/// outcome.
	/// </summary>
	public List<ScriptCommandAction> LabelTrue{ get ; private set; }

	public void SetLabelTrue( List<ScriptCommandAction> actionList )
	{
		LabelTrue = actionList;
	}

	public List<ScriptCommandAction> LabelFalse{ get ; private set; }

	public void SetLabelFalse( List<ScriptCommandAction> actionList )
	{
		LabelFalse = actionList;
	}
}

public class ScriptCommandShowtimeBranchAction : ScriptCommandAction
{
	/// <summary>
	/// The array is sized once here; with the default of 0, any call to SetLabelCase throws
	/// IndexOutOfRangeException.
	/// </summary>
	public ScriptCommandShowtimeBranchAction( int caseCount = 0 )
	{
		LabelCase = new List<ScriptCommandAction>[caseCount];
	}

	public override void Parse(
		Dictionary<string, string> dictionary )
	{
	}

	public ScriptCommandConst.ShowtimeBranchType Type { get ; private set; }
	public ScriptCommandConst.TargetCharacterType CharacterTag { get ; private set; }
	public int CharacterID { get ; private set; }

	public List<ScriptCommandAction>[] LabelCase{ get ; private set; }
	/// <summary>
	/// a must lie between 0 and the caseCount given to the constructor, minus one.
	/// </summary>
	public void SetLabelCase( int a, List<ScriptCommandAction> actionList )
	{
		LabelCase[a] = actionList;
	}
	public List<ScriptCommandAction> LabelDefault{ get ; private set; }
	public void SetLabelDefault( List<ScriptCommandAction> actionList )
	{
		LabelDefault = actionList;
	}
}

public class ScriptCommandLIPSAction : ScriptCommandAction
{
	public ScriptCommandLIPSAction()
	{
		Select = new List<LIPSSelect>();
	}

	public override void Parse( Dictionary<string, string> dictionary )
	{
		// The time is parsed as an integer and then widened into the float property.
		LimitTime = dictionary.TryGetValue( "time", out var t ) ? int.Parse( t ) : 0;
		ID = dictionary.TryGetValue( "id", out var i ) ? int.Parse( i ) : 0;
	}

	public int ID { get; private set; }
	public float LimitTime { get; private set; }
	public int OptionCount { get; private set; }
	public List<LIPSSelect> Select { get; private set; }
	/// <summary>
	/// Options are appended in call order, one per option tag.
	/// </summary>
	public void AddSelect( Dictionary<string, string> dictionary )
	{
		var s = new LIPSSelect( dictionary );
		Select.Add( s );
	}

	public class LIPSSelect
	{
		/// <summary>
		/// opt and label are required; a missing key throws KeyNotFoundException and a non-numeric
		/// opt throws FormatException.
		/// </summary>
		public LIPSSelect( Dictionary<string, string> dictionary )
		{
			SelectID = int.Parse( dictionary[ "opt" ] );
			SelectLabel = dictionary[ "label" ].ToUpper();
			DisplayText = dictionary.TryGetValue( "text", out var t ) ? t : null;
		}
		public int SelectID { get; private set; }
		public string SelectLabel { get; private set; }
		public string DisplayText { get; private set; }
	}
}

public class ScriptCommandFunctionAction : ScriptCommandAction
{
	public override void Parse( Dictionary<string, string> dictionary )
	{
		SetActionName( dictionary[ "actionName" ] );
		Type = (ScriptCommandConst.FunctionType)System.Enum.Parse( typeof( ScriptCommandConst.FunctionType ), ActionName );
		CharacterLoveLv = dictionary.TryGetValue( "character", out var c ) ? c : null;
		EventID = dictionary.TryGetValue( "event", out var e ) ? e : null;
		CopyTo = dictionary.TryGetValue( "to", out var r ) ? r : null;
		VarName = dictionary.TryGetValue( "var", out var a ) ? a : null;
		// A missing value gives 0; a non-integer value throws.
		Value = dictionary.TryGetValue( "value", out var va ) ? int.Parse(va) : 0;
	}

	public ScriptCommandConst.FunctionType Type { get; private set; }
	public string CharacterLoveLv { get; private set; }
	public string EventID { get; private set; }
	public string CopyTo { get; private set; }
	public string VarName { get; private set; }
	public int Value { get; private set; }
}

public class ScriptCommandEventAction : ScriptCommandAction
{
	/// <summary>
	/// The trigger and branch lists are kept as passed, not copied.
	/// </summary>
	public ScriptCommandEventAction(
		List<ScriptCommandTriggerAction> triggerList,
		List<ScriptCommandBranchAction> branchList )
	{
		TriggerList = triggerList;
		BranchList = branchList;
	}

	public override void Parse(
		Dictionary<string, string> dictionary )
	{
		// "EVENT" is the name in place while the required keys are read, until the real tag name
		// replaces it below.
		SetActionName( "EVENT" );

		// A missing interrupt means interruptible; bool.Parse accepts "true" or "false" in any
		// case and throws on anything else.
		CanInterrupt = dictionary.TryGetValue( "interrupt", out var i ) ? bool.Parse( i ) : true;
		Label = dictionary["name"];
		Times = int.Parse( dictionary[ "times" ] );

		// 親のActionNameはここで書き換える
		SetActionName( dictionary[ "actionName" ] );

		// Parsing again resets the count, which otherwise only rises through
		// IncrementTriggerCount.
		TriggerCount = 0;
	}

	public bool CanInterrupt { get; private set; }

	public string Label { get; private set; }

	public int Times { get; private set; }

	public int TriggerCount { get; private set; }

	public void IncrementTriggerCount()
	{
		TriggerCount++;
	}

	public List<ScriptCommandTriggerAction> TriggerList { get; private set; }

	public List<ScriptCommandBranchAction> BranchList { get; private set; }
}

public class ScriptCommandTriggerAction : ScriptCommandAction
{
	public override void Parse( Dictionary<string, string> dictionary )
	{
		// The type comes straight from the tag name without setting ActionName.
		Type = (ScriptCommandConst.TriggerType)System.Enum.Parse( typeof( ScriptCommandConst.TriggerType ), dictionary[ "actionName" ] );
		if( dictionary.TryGetValue( "area", out var a ) ) {
			var areaStr = a.Split( new char[]{ ',' }, System.StringSplitOptions.RemoveEmptyEntries );
			// Comma-separated integers: "10,20,30,40" gives four values, and "1,,2" gives [1, 2]
			// because empty entries are dropped. Without the key, Area stays null.
			Area = System.Array.ConvertAll( areaStr, value => int.Parse( value ) );
		}
		Time = dictionary.TryGetValue( "time", out var t ) ? int.Parse( t ) : 0;
		// unit_tag is used first and unit_tag_A only when unit_tag is absent; with both missing
		// the tag is null.
		UnitTag = dictionary.TryGetValue( "unit_tag", out var u ) || dictionary.TryGetValue( "unit_tag_A", out u ) ? u : null;
		UnitTag2 = dictionary.TryGetValue( "unit_tag_B", out var b ) ? b : null;
		Range = dictionary.TryGetValue( "range", out var r ) ? int.Parse( r ) : 0;
		DestroyCount = dictionary.TryGetValue( "num", out var n ) ? int.Parse( n ) : 0;
		HP = dictionary.TryGetValue( "hp", out var h ) ? int.Parse( h ) : 0;
		Percent = dictionary.TryGetValue( "per", out var p ) ? int.Parse( p ) : 0;
		AIID = dictionary.TryGetValue( "ai_id", out var i ) ? int.Parse( i ) : 0;
	}

	public ScriptCommandConst.TriggerType Type { get; private set; }

	public int[] Area { get; private set; }

	public int Time { get; private set; }

	public string UnitTag { get; private set; }

	public string UnitTag2 { get; private set; }

	public int Range { get; private set; }

	public int DestroyCount { get; private set; }

	public int HP { get; private set; }

	public int Percent { get; private set; }

	public int AIID { get; private set; }
}
