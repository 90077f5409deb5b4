/// <summary>
/// Gathers the enums whose member names must match tag action names exactly, because the command
/// classes convert names with Enum.Parse, along with the characters that mark and split script
/// text.
/// </summary>
public class ScriptCommandConst
{
	public enum ScenarioType
	{
		SN_BG_MASK_SHOW,
		SN_BG_MASK_HIDE,
		SN_BG_SPACE_MASK_SHOW,
		SN_BG_SPACE_MASK_HIDE,

		SN_IMG_BG_SET,
		SN_IMG_BG_SHOW,
		SN_IMG_BG_HIDE,
		SN_IMG_CH_SET,
		SN_IMG_CH_SHOW,
		SN_IMG_CH_HIDE,

		SN_IMG_SET,
		SN_IMG_SHOW,
		SN_IMG_HIDE,

		SN_IMG_ITEM_SHOW,
		SN_ITEM_GET,
		SN_IMG_ITEM_HIDE,

		SN_WD_OPEN,
		SN_WD_OPEN_YESNO,
		SN_WD_OPEN_YES,
		SN_WD_OPEN_REVIEW,
		SN_WD_OPEN_TIMING,
		SN_WD_MSG,
		SN_WD_CLOSE,

		SN_WAIT,

		SN_TUTORIAL_MASK,
		SN_SCENE_CHANGE,

		SN_TUT_CHARACTERS_GET_SHOW,
		SN_TUT_CHARACTERS_SELECT_SHOW,

		SN_SE_PLAY,
		SN_SE_STOP,

		SN_BGM_PLAY,
		SN_BGM_STOP,

		SN_DESCRIPTION_INIT,
		SN_DESCRIPTION_DATA_ADD,
		SN_IMAGE_DESCRIPTION_SHOW,

		SN_INPUT_USER_NAME,
		SN_INPUT_USER_SEX,

		SN_MASK_SHOW,

		SN_ARROW_SHOW,
		SN_ARROW_HIDE,

		SN_SYSMES_WD_OPEN,
		SN_SYSMES_WD_OPEN_YESNO,
		SN_SYSMES_WD_OPEN_YES,
		SN_SYSMES_WD_OPEN_REVIEW,
		SN_SYSMES_WD_CLOSE,

		SN_WD_OFFSET,

		SN_CH_OFFSET,

		SN_IMG_OFFSET,

		SN_OPEN_LASTBOSS_INFO,
		SN_SET_LASTBOSS_EFFECT,
		SN_SET_LASTBOSS_CLEAR,
		SN_HIDE_LASTBOSS_TEMPOBJ,

		SN_TUTORIAL_RHYTHM_TAP,
		SN_TUTORIAL_RHYTHM_FLICK,
		SN_TUTORIAL_RHYTHM_LONGTAP,
		SN_TUTORIAL_RHYTHM_SAMETIMETAP,
		SN_TUTORIAL_RHYTHM_ANIME_START,
		SN_TUTORIAL_RHYTHM_ANIME_END,
		SN_TUTORIAL_RHYTHM_GAUGE,

		SN_TUTORIAL_BATTLE_TAP,
		SN_TUTORIAL_BATTLE_FLICK,
		SN_TUTORIAL_BATTLE_REPLACE,
		SN_TUTORIAL_BATTLE_APEAL,
		SN_TUTORIAL_BATTLE_ANIMATION,

		SN_TUTORIAL_RHYTHM_START,
		SN_TUTORIAL_BATTLE_START,

		SN_SHOW_GAMECLEAR_DIALOG,
	};

	public static readonly char TagStart = '[';
	public static readonly char CommentStart = ';';
	public static readonly char LabelStart = '*';

	/// <summary>
	/// Splitting on these with empty entries removed breaks [img_bg_show bg="bg_st01"] into
	/// img_bg_show, bg and bg_st01.
	/// </summary>
	public static char[] SplitCharacters = { '[', ']', ' ', '=', '"', '*' };

	/// <summary>
	/// MES_CLEAR is the only member that changes how the message is parsed.
	/// </summary>
	public enum MessageType
	{
		MES,
		MES_CLEAR,
		MES_DELAY,
		MES_SHAKE,
		MES_CC,
	};

	public enum ControllType
	{
		JUMP,
		GOSUB,
		ENDSUB,
		WAIT,
	};

	public enum BranchType
	{
		IF,
		THEN,
		ELSE,
		IF_AND,
		IF_OR,
	}

	/// <summary>
	/// SHOW_SKIP and HIDE_SKIP stop parsing early, SHOW_GEOLABEL reads time as a float hold time,
	/// and IMG_EV_SHOW reads extra placement keys.
	/// </summary>
	public enum ImageType
	{
		IMG,
		IMG_EV_SHOW,
		IMG_BG_SHOW,
		IMG_CH_SHOW,
		IMG_CH_CLEAR,
		IMG_CH_FACE,
		IMG_CH_LIGHT,
		IMG_SHAKE,
		IMG_HIDE,
		IMG_SHOW,
		SHOW_GEOLABEL,
		HIDE_GEOLABEL,
		SHOW_SKIP,
		HIDE_SKIP,
	};

	/// <summary>
	/// Members are lowercase because parsing compares the pos attribute with their ToString values.
	/// </summary>
	public enum CharacterPosition
	{
		left,
		center,
		right,

	};

	/// <summary>
	/// Values count up from none = 0, so DefaultMax is 8; special2 shares 8, special3 is 9 and Max
	/// is 10.
	/// </summary>
	public enum CharacterFace
	{
		none,
		normal,
		serious,
		joy,
		angry,
		sorrow,
		surprised,
		special,

		DefaultMax,

		special2 = DefaultMax,
		special3,

		Max,
	};

	/// <summary>
	/// VOICE is the only sound type that skips the sync, fadeout and loop keys.
	/// </summary>
	public enum SoundType
	{
		SE_PLAY,
		SE_STOP,
		BGM_PLAY,
		BGM_STOP,
		VOICE,
	};

	public enum TutorialType
	{
		T_MASK,
		T_FINGER,
		T_IMAGE,
		T_ANIM_FINGER,
	};

	public enum FunctionType
	{
		GET_LOVE_LV,
		GET_EVENT_STAT,
		RESULT_COPY,
		SET_VAL,
		ADD_VAL,
		SUB_VAL,
	};

	public enum LIPSType
	{
		LIPS,
		LIPSSELECT,
	}

	public enum ShowtimeType
	{
		TH_OPEN,
		TH_CLOSE,
		TH_WAIT,
		TH_POP,
		TH_SPOTLIGHT,
		TH_SHADOW,
		TH_RAIN,
		TH_BG,
		TH_FADE,
		TH_GRAYOUT,
		TH_CHARA_EFFECT,
		TH_CHARA_FACE,
		TH_CHARA_DIR,
		TH_CHARA_PRIORITY,
		TH_CHARA_MARK,
		TH_CHARA_MOTION,
		TH_CHARA_MOVE,
		TH_CHARA_OPTION,
		TH_CHARA_ROTATE,
		TH_SE_PLAY,
		TH_SE_STOP,
		TH_BGM_PLAY,
		TH_BGM_STOP,
		TH_MES,
		TH_MES_CLEAR,
		TH_MES_DELAY,
		TH_MES_CC,
		TH_START_SLC,
		TH_PROPERTIES,
	};

	public enum SysWinType
	{
		SW_OPEN,
		SW_OPEN_NOTICE
	};

	public enum CharacterType
	{
		NONE,
		MAIN,
		SUB,
	};

	public enum ShowtimeBranchType
	{
		SWITCH,
		CASE,
		DEFAULT
	};

	public enum TargetCharacterType
	{
		no_target,
		main_cast,
		sub_cast_1,
		sub_cast_2,
		bg,
	};

	/// <summary>
	/// Numbering starts at 1, so a zero value matches no member.
	/// </summary>
	public enum EventType
	{
		EVENT_ROUTINE = 1,
	};

	/// <summary>
	/// Numbering starts at 1, running from ON_UNCLEARABLE = 1 to ON_RESULT = 11, so a default 0
	/// names no trigger.
	/// </summary>
	public enum TriggerType
	{
		ON_UNCLEARABLE = 1,
		ON_PASS_TIME,
		ON_REMAIN_TIME,
		ON_DESTROY_NUM,
		ON_ENTER_AREA,
		ON_HP_PER,
		ON_DESTROY,
		ON_CLOSE_UNIT,
		ON_CHANGE_AI,
		ON_CHANGE_MANUAL_CAMERA,
		ON_RESULT,
	};

	public enum BattleType
	{
		BTL_POP,
		BTL_CHANGE_DIR,
		BTL_DESTROY,
		BTL_WARP,
		BTL_SIGNAL,
		BTL_SIGNAL_GRID,
		BTL_CHANGE_SIDE,
		BTL_CHANGE_AI,
		BTL_FORCE_CHANGE_AI,
		BTL_REPAIR_UNIT,
		BTL_DAMAGE_UNIT,
		BTL_WAVE_WIN,
		BTL_WAVE_LOSE,
		BTL_ENCHANT_BUFF,
		BTL_ENCHANT_ABILITY,
		BTL_ADD_ENERGY,
		BTL_CHANGE_VICTORY_CON,
		BTL_ENABLE_VICTORY_CON,
		BTL_CHANGE_VICTORY_TEXT,
		BTL_CHANGE_REMAIN,
		BTL_PAUSE,
		BTL_TUTORIAL_PAUSE,
		BTL_READY,
		BTL_START,
		BTL_TUTORIAL_START,
		BTL_SCROLL,
		BTL_SHOW_UI,
		BTL_ENABLE_UI,
		BTL_ENABLE_CAMERA,
		BTL_DIALOG,
		BTL_UNDEAD,
		BTL_CHANGE_CAMERA,
	};
}
