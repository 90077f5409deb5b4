/*
 * A test scene controller that drives Adx2Manager through UI buttons and shows its state in text
 * fields. Update refreshes the playing flags for SE, BGM and VOICE, the installer's progress and
 * the loading flag each frame, but only once the manager reports it is initialized. The install
 * button runs the installer until it reports completion, then queues async loads of three external
 * cue sheets. The other buttons map directly to per-category play, stop and volume calls. The load
 * calls only log a warning unless the manager is already initialized.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adx2Managerのテストコード
/// </summary>
public class Adx2ManagerTest : MonoBehaviour {

    [SerializeField]
    private Adx2Manager m_Adx2Manager;
    [SerializeField]
    private Adx2Installer m_Adx2Installer;
    [SerializeField]
    private Adx2Player m_SoundPlayer;

	[SerializeField]
	private Text m_InstallProgressText;

    [SerializeField]
    private Text m_IsPlayingSeText;
    [SerializeField]
    private Text m_IsPlayingBgmText;
    [SerializeField]
    private Text m_IsPlayingVoiceText;

    [SerializeField]
    private Text m_LoadingText;

    internal void SetAdx2Manager(Adx2Manager adx2Manager)
    {
        m_Adx2Manager = adx2Manager;
    }

    private IEnumerator Start() {
        yield break;
    }

    private void Update() {
        if (m_Adx2Manager.IsInitialized) {
            m_IsPlayingSeText.text = m_Adx2Manager.IsPlaying(Adx2Const.CATEGORY.SE).ToString();
            m_IsPlayingBgmText.text = m_Adx2Manager.IsPlaying(Adx2Const.CATEGORY.BGM).ToString();
            m_IsPlayingVoiceText.text = m_Adx2Manager.IsPlaying(Adx2Const.CATEGORY.VOICE).ToString();
            // Progress is read as a fraction: 0.5 shows as 50.00% with two decimals.
            m_InstallProgressText.text = "Install " + (m_Adx2Installer.GetProgress() * 100f).ToString("F2") + "%";
            m_LoadingText.text = "Loading " + m_Adx2Manager.IsLoading;
        }
    }

	public void OnClickInstallButton() {
        StartCoroutine(CoInstall());
	}

    private IEnumerator CoInstall() {
        bool installFinished = false;
        // CoExecute is run again until its second callback sets the flag; its first callback calls
        // Retry on the installer.
        while (!installFinished) {
            yield return StartCoroutine(m_Adx2Installer.CoExecute(() => {
                m_Adx2Installer.Retry();
            }, () => {
                installFinished = true;
            }, false));
        }

        // サウンドのロード
        m_Adx2Manager.LoadSoundDataAsync(Adx2Const.CATEGORY.SE, "external_se", "external_se.acb", null, false);
        // SE and VOICE pass no AWB name. All three are external, so paths resolve under the
        // manager's external root, including the Battle subfolder for the voice sheet.
        m_Adx2Manager.LoadSoundDataAsync(Adx2Const.CATEGORY.BGM, "external_bgm", "external_bgm.acb", "external_bgm.awb", false);
        m_Adx2Manager.LoadSoundDataAsync(Adx2Const.CATEGORY.VOICE, "external_voice", "Battle/battle_chara_voice1.acb", null, false);
    }

    public void OnClickClearData() {
        m_Adx2Manager.ClearLocalData();
    }

    public void OnClickPlaySeButton(string cueName) {
        // Plays through the player, which searches the SE cue sheets for the cue at full volume.
        m_SoundPlayer.PlayNormal(Adx2Const.CATEGORY.SE, cueName, 1.0f);
    }

    public void OnClickStopSeButton(string cueName) {
        m_Adx2Manager.Stop(Adx2Const.CATEGORY.SE, cueName);
    }

    public void OnClickStopAllSeButton() {
        m_Adx2Manager.Stop(Adx2Const.CATEGORY.SE);
    }

    public void OnClickSetSeVolumeButton(float volume) {
        m_Adx2Manager.SetCategoryVolume(Adx2Const.CATEGORY.SE, volume);
    }

    public void OnClickPlayBgmButton(string cueName) {
        m_SoundPlayer.PlayNormal(Adx2Const.CATEGORY.BGM, cueName, 1.0f);
    }

    public void OnClickStopBgmButton(string cueName) {
        m_Adx2Manager.Stop(Adx2Const.CATEGORY.BGM, cueName);
    }

    public void OnClickStopAllBgmButton() {
        m_Adx2Manager.Stop(Adx2Const.CATEGORY.BGM);
    }

    public void OnClickSetBgmVolumeButton(float volume) {
        m_Adx2Manager.SetCategoryVolume(Adx2Const.CATEGORY.BGM, volume);
    }

    public void OnClickPlayVoiceButton(string cueName) {
        m_SoundPlayer.PlayNormal(Adx2Const.CATEGORY.VOICE, cueName, 1.0f);
    }

    public void OnClickStopVoiceButton(string cueName) {
        m_Adx2Manager.Stop(Adx2Const.CATEGORY.VOICE, cueName);
    }

    public void OnClickStopAllVoiceButton() {
        m_Adx2Manager.Stop(Adx2Const.CATEGORY.VOICE);
    }

    public void OnClickSetVoiceVolumeButton(float volume) {
        m_Adx2Manager.SetCategoryVolume(Adx2Const.CATEGORY.VOICE, volume);
    }
}
