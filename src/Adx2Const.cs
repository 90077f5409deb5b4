/*
 * Holds shared settings for the Adx2 sound package: a test flag, category numbers, external sound
 * folder and list names, a remote URL pattern, voice file name patterns, and a helper that builds
 * the local install folder path.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Adx2Soundパッケージ用定義クラス
/// </summary>
public class Adx2Const
{
    //========================================================================================
    //  コンパイルオプション
    //========================================================================================
    /// <summary>本来は false を設定する。EditorのInstallerでinstall_path(ビルドファイルのすぐ横にできるフォルダ)のファイルを読み込む場合は true </summary>
    public static readonly bool USE_EXTERNAL_SOUND_BY_INSTALL_FOR_TEST = true;

    //========================================================================================
    // 定数宣言
    //========================================================================================

    //! 音声グループ定義
    public enum CATEGORY : int
    {
        //! BGM
        BGM = 6,
        //! SE
        SE,
        //! VOICE (アウトゲーム/インゲームで別になるため使用しない)
        VOICE = 5,
        /// <summary>
        /// VOICE_STR has the same value 5 as VOICE, so both names map to one integer, while SE
        /// implicitly takes 7 after BGM's 6.
        /// </summary>
        VOICE_STR = 5,
        //! 端末操作音
        TAPSE = 10,
        /// <summary>
        /// MAX follows TAPSE and so equals 11.
        /// </summary>
        MAX,
    }

    public static readonly string EXTERNAL_SOUND_FOLDER_NAME = "ExternalSounds";
    /// <summary>
    /// Evaluates to "Assets/ExternalSounds", because static initializers run in textual order after
    /// the folder name is set.
    /// </summary>
    public static readonly string EXTERNAL_SOUND_ASSET_PATH = "Assets/" + EXTERNAL_SOUND_FOLDER_NAME;
    public static readonly string EXTERNAL_SOUND_LIST_NAME = "external_sound.txt";
    public static readonly string EXTERNAL_SOUND_LIST_PATH = "Sound/external_sound";
    public static readonly string EXTERNAL_SOUND_LIST_SEPARATOR = ",";

    public static readonly string ADX2_DEFAULT_REMOTE_URL_FORMAT = "http://data.sound-assets.example/asset/{0}/";
    public static readonly string ADX2_INSTALLER_ERROR_CODE = "errors.adx2installer.network";

    /// <summary>
    /// Each format takes one argument through {0}, with a matching acb/awb pair per voice kind.
    /// </summary>
    public static readonly string OUTGAME_VOICE_ACB_FORMAT = "Outgame/outgame_voice_{0}.acb";
    public static readonly string OUTGAME_VOICE_AWB_FORMAT = "Outgame/outgame_voice_{0}.awb";

    public static readonly string BATTLE_VOICE_ACB_FORMAT = "Battle/battle_voice_{0}.acb";
    public static readonly string BATTLE_VOICE_AWB_FORMAT = "Battle/battle_voice_{0}.awb";

    //========================================================================================
    // メソッド
    //========================================================================================


    public static string GetLocalInstallPath()
    {
        // Appends the external sound folder name to the CriWare install target path.
        string localPath = Path.Combine(CriWare.installTargetPath, EXTERNAL_SOUND_FOLDER_NAME);

		// Every "??" pair in the combined path is replaced with "/" before the path is returned.
		return localPath.Replace("??","/");
    }
}
