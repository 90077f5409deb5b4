/*
 * Fills one music-listening row with the title from MusicDatabase, the jacket sprite and a credit
 * text. Its other methods toggle the playing indicator and swap the play and stop button icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicListenListItemUIView : MonoBehaviour
{
    [SerializeField]
    private Text MusicTitleText;
    [SerializeField]
    private Text MusicDetailText;

    [SerializeField]
    private GameObject PlayIcon;
    [SerializeField]
    private GameObject PlayButtonIcon;
    [SerializeField]
    private GameObject StopButtonIcon;

    [SerializeField]
    private Image JacketImage;

    public void Init(MusicSelectListData data)
    {
        MusicTitleText.text   = MusicDatabase.GetDataFromID(data.ID).Name();
        JacketImage.sprite    = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.CDJaket, data.JacketSpriteName);

        // Builds up to three lines, skipping each part whose name equals string.Empty. The singer
        // line has no label prefix, and the composer line has no trailing newline.
        MusicDetailText.text  = (data.SingerName == string.Empty)      ? string.Empty : string.Empty + data.SingerName    + "\n";
        MusicDetailText.text += (data.LyristName == string.Empty)      ? string.Empty : TextDatabase.Get( "MUSIC_LYRIST_TEXT" )   + data.LyristName    + "\n";
        MusicDetailText.text += (data.ComposerName == string.Empty)    ? string.Empty : TextDatabase.Get( "MUSIC_COMPOSER_TEXT" ) + data.ComposerName;
    }

    public void SetActiveIcon(bool active)
    {
        PlayIcon.SetActive(active);
    }

    /// <summary>
    /// Play and stop icons are set opposite here, so GetActiveButtonIcon returning true means the
    /// stop icon was hidden by the last call.
    /// </summary>
    public void SetActiveButtonIcon(bool active)
    {
        PlayButtonIcon.SetActive(active);
        StopButtonIcon.SetActive(!active);
    }

    public bool GetActiveButtonIcon()
    {
        return PlayButtonIcon.activeSelf;
    }
}
