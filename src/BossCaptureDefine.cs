/// <summary>
/// Maps a boss youkai id to its capture script name in two steps: the switch turns the id into a
/// BossType, and that BossType's integer value indexes BossCaptureScriptPathList. Any id outside
/// the nine listed bosses returns an empty string instead of indexing the table, so callers must
/// handle that empty result.
/// </summary>
public class BossCaptureDefine {
	public static string GetBossCaptureScript(int bossYoukaiId) {
		AttackModeDefine.BossType bossType;

		switch ((AttackModeDefine.BossYoukaiId)bossYoukaiId) {
			case AttackModeDefine.BossYoukaiId.Mitsumatanozuchi:
				bossType = AttackModeDefine.BossType.Mitsumatanozuchi; break;
			case AttackModeDefine.BossYoukaiId.Daikokaisencho:
				bossType = AttackModeDefine.BossType.Daikokaisencho; break;
			case AttackModeDefine.BossYoukaiId.Yamelinjasensei:
				bossType = AttackModeDefine.BossType.Yamelinjasensei; break;
			case AttackModeDefine.BossYoukaiId.Mosomonmon:
				bossType = AttackModeDefine.BossType.Mosomonmon; break;
			case AttackModeDefine.BossYoukaiId.Kabukiroid:
				bossType = AttackModeDefine.BossType.Kabukiroid; break;
			case AttackModeDefine.BossYoukaiId.Galactalian:
				bossType = AttackModeDefine.BossType.Galactalian; break;
			case AttackModeDefine.BossYoukaiId.Prisonbreaker:
				bossType = AttackModeDefine.BossType.Prisonbreaker; break;
			case AttackModeDefine.BossYoukaiId.Gogogogodfather:
				bossType = AttackModeDefine.BossType.Gogogogodfather; break;
			case AttackModeDefine.BossYoukaiId.Kusoyumemigachino:
				bossType = AttackModeDefine.BossType.Kusoyumemigachino; break;
			default:
				return "";
		}

		// Relies on each BossType's numeric value being the position of its entry below; adding a
		// boss needs a case above, an enum value and a list entry, all in the same order.
		return BossCaptureScriptPathList[(int)bossType];
	}

	/// <summary>
	/// ボス攻略スクリプトのパス一覧
	/// </summary>
	private static readonly string[] BossCaptureScriptPathList = new string[]
    {
		"Asobikata_mitsumatanozuchi",
		"Asobikata_daikokaisencho",
		"Asobikata_yamelinjasensei",
		"Asobikata_mosomonmon",
		"Asobikata_kabukiroid",
		"Asobikata_galactalian",
		"Asobikata_prisonbreaker",
		"Asobikata_gogogogodfather",
		"Asobikata_kusoyumemigachino",
	};
}
