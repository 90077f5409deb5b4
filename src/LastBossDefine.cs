/// <summary>
/// Groups fixed values for the final-boss content: integer IDs for stages, icons, area, characters
/// and music in normal and hard variants are compile-time constants. Prefab paths, spawn positions
/// and sprite names are static fields, and IsLastBossLose is a writable static flag shared across
/// scenes. The GameClear enum values are what UserDataManager.SetGameClear receives, as
/// LastBossSceneController does with GodFatherClear.
/// </summary>
public class LastBossDefine {

	public const int LastBossStageIconIndex = 13;
	public const int HardLastBossStageIconIndex = 23;

	public const int LastBossStageId = 813;
	public const int HardLastBossStageId = 823;

	public const int LastBossAreaId = 8;
	public const int LastBossYoukaiId = 104;
	public const int HardLastBossYoukaiId = 113;

	public const int LastBossMusicId = 51;
	public const int LastBossMusicScoreId = 151;

	public static string LastBossBodyChangeEffectPreafbPath = "Prefabs/LastBoss/BodyChangeEffect";
	public static readonly UnityEngine.Vector3 ChangeBodyEffectPos = new UnityEngine.Vector3( 0f, 98f, 30f );

	public static string LastBossClearPreafbPath = "Prefabs/LastBoss/LastBossClear";
	public static readonly UnityEngine.Vector3 LastBossClearPreafbPos = new UnityEngine.Vector3( 0f, 0f, -9f );

	public static string LastBossClearJacketSpriteName = "Jacket_A70_NorthPista";
	public static string LastBossNoClearTitleSpriteName = "secret";


	public const float LastBossWaitScenarioTime = 1f;

	public static bool IsLastBossLose = false;

	public const int PreEffectCameraDepth = -2; //エフェクトのカメラの描画順を一時的に変更
	public const int NewEffectCameraDepth = -1; //エフェクトのカメラの描画順を元に戻す

	public enum LastBossState {
		
		GodFatherNotWin = 0,
		GodFatherWin = 1,
		LastBossWin = 2,
	}

	public enum GameClear {

		NotClear = 0,
		GodFatherClear = 1,
		Clear = 2,
	}
}
