/*
 * Shows a skill info panel: it is hidden at Start, filled with a character's face and attribute
 * sprites when opened, and then flashed or closed through animator triggers. A flag limits the
 * flashing trigger to one per opening.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillInfoController : MonoBehaviour
{
    [SerializeField] private Image BaseImage;
    [SerializeField] private Image CharaIconImage;
    [SerializeField] private Image CharaAttributeImage;
    [SerializeField] private Image CharaAttributeFrameImage;
    [SerializeField] private Image CharaAttributeEyeImage;
    [SerializeField] private Animator Animator;

    /// <summary>
    /// Cleared by SetOpen, so SetFlashing fires its trigger only once per opening.
    /// </summary>
    private bool IsFlashing = false;

    private void Start()
    {
        SetActiveBase(false);
    }

    internal void SetActiveBase(bool isActive)
    {
        BaseImage.gameObject.SetActive(isActive);
    }

    internal void SetOpen(int charaID, Sprite face, Sprite[] attributes, Sprite[] attributeFrameSprites, Sprite[] attributeEyeSprites, MusicGameBase.SkillType type)
    {
        var chara = Database<MasterData.Youkai>.Get(charaID);
        CharaIconImage.sprite = face;
        // The character's attribute value indexes all three sprite arrays, so each array needs an
        // entry at that index.
        CharaAttributeImage.sprite = attributes[chara.YoukaiAttribute()];
        CharaAttributeFrameImage.sprite = attributeFrameSprites[chara.YoukaiAttribute()];
        CharaAttributeEyeImage.sprite = attributeEyeSprites[chara.YoukaiAttribute()];
        SetActiveBase(true);
        Animator.SetTrigger("Open");
        IsFlashing = false;
    }
    internal void SetFlashing()
    {
        if (!IsFlashing)
        {
            Animator.SetTrigger("Flashing");
            IsFlashing = true;
        }
    }
    /// <summary>
    /// Leaves IsFlashing and the base image unchanged.
    /// </summary>
    internal void SetClose()
    {
        Animator.SetTrigger("Close");
    }
}
