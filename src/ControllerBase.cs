/*
 * Base MonoBehaviour with helpers for UI Images and GameObjects: setters for position, scale,
 * rotation, color, fill and rect size, plus animator checks, clone creation and delayed sound
 * effects. Most Image and scale helpers return quietly on a null argument. The size-delta,
 * GameObject position, child lookup and animator helpers use their arguments directly and throw on
 * null. PlaySe runs a coroutine on this component, so the sound plays only if the component stays
 * active until the wait ends.
 */
using UnityEngine;
using System.Collections;

public class ControllerBase : MonoBehaviour
{
	#region define
	protected readonly string EFFECT_FOLDER_PATH = "3D/Effect/Prefabs/";
    protected readonly string TAP_EFFECT1 = "IngameTapEffect_01";
    protected readonly string TAP_EFFECT2 = "IngameTapEffect_01";
    protected readonly string TAP_EFFECT_APPEAL = "IngameTapEffect_Apeal_01";

    internal readonly float TimerStart = 0f;
    internal static readonly float TimerStop = -1f;

    #endregion

    #region Sub Method

    #region Sub Node Method
    /// <summary>
    /// Resets local position, scale and rotation so a newly parented object sits at its parent's
    /// origin at unit scale.
    /// </summary>
    protected void InitializeObj(GameObject obj)
    {
        if (obj != null)
        {
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.transform.localEulerAngles = Vector3.zero;
            obj.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        }
    }
    #endregion


    #region Position

    protected void SetImagePos(UnityEngine.UI.Image image, Vector3 pos)
    {
        if (image != null)
        {
            image.transform.localPosition = pos;
        }
    }

    protected void SetImagePosX(UnityEngine.UI.Image image, float posX)
    {
        if (image != null)
        {
            // localPosition returns a Vector3 copy, so one component is changed on the copy and
            // the copy is written back; assigning to a field of transform.localPosition directly
            // does not compile.
            var pos = image.transform.localPosition;
            pos.x = posX;
            image.transform.localPosition = pos;
        }
    }

    protected void SetImagePosY(UnityEngine.UI.Image image, float posY)
    {
        if (image != null)
        {
            var pos = image.transform.localPosition;
            pos.y = posY;
            image.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// No null check: a null GameObject throws.
    /// </summary>
    protected void AddPos(GameObject go, Vector3 addPos)
    {
        var pos = go.transform.localPosition;
        pos += addPos;
        go.transform.localPosition = pos;
    }
    #endregion

    #region Scale
    /// <summary>
    /// A zero scale hides the image while keeping its GameObject active.
    /// </summary>
    protected void SetImageScale0(UnityEngine.UI.Image image)
    {
        if (image != null)
        {
            image.gameObject.transform.localScale = Vector3.zero;
        }
    }
    protected void SetImageScale(UnityEngine.UI.Image image, float scale)
    {
        if (image != null)
        {
            image.gameObject.transform.localScale = Vector3.one * scale;
        }
    }

    protected void SetScale(GameObject go, float scale)
    {
        if (go != null)
        {
            go.transform.localScale = Vector3.one * scale;
        }
    }

    protected void SetImageScaleX(UnityEngine.UI.Image image, float scale)
    {
        if (image != null)
        {
            image.gameObject.transform.localScale = new Vector3(scale, image.gameObject.transform.localScale.y, image.gameObject.transform.localScale.z);
        }
    }

    protected void SetImageScaleY(UnityEngine.UI.Image image, float scale)
    {
        if (image != null)
        {
            image.gameObject.transform.localScale = new Vector3(image.gameObject.transform.localScale.x, scale, image.gameObject.transform.localScale.z);
        }
    }

    protected void SetImageScaleXY(UnityEngine.UI.Image image, float scale)
    {
        if (image != null)
        {
            // Z is kept so that only the planar scale changes.
            image.gameObject.transform.localScale = new Vector3(scale, scale, image.gameObject.transform.localScale.z);
        }
    }
    #endregion

    #region Rotation

    protected void SetImageRotZ(UnityEngine.UI.Image image, float rotZ)
    {
        if (image != null)
        {
            // The rotation is built from zero, so any existing X and Y rotation is cleared rather
            // than kept.
            var rot = new Vector3();
            rot.z = rotZ;

            image.transform.localEulerAngles = rot;
        }
    }
    #endregion

    #region Color

    protected void SetImageColor(UnityEngine.UI.Image image, float color)
    {
        if (image != null)
        {
            // Sets a grey level; for example, 0.5 gives RGB (0.5, 0.5, 0.5) and leaves alpha
            // unchanged.
            image.color = new Color(color, color, color, image.color.a);
        }
    }

    protected void SetImageColor(UnityEngine.UI.Image image, float r, float g, float b)
    {
        if (image != null)
        {
            // The three-argument Color constructor sets alpha to 1, so this overload also makes
            // the image fully opaque.
            image.color = new Color(r, g, b);
        }
    }

    protected void SetImageColor(UnityEngine.UI.Image image, Color color)
    {
        if (image != null)
        {
            image.color = color;
        }
    }

    protected void SetImageAlpha(UnityEngine.UI.Image image, float alpha)
    {
        if (image != null)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
        }
    }

    protected void SetImageFillAmount(UnityEngine.UI.Image image, float value)
    {
        if (image != null)
        {
            // Unity clamps fillAmount to 0 through 1, and it has a visible effect only on an Image
            // of type Filled.
            image.fillAmount = value;
        }
    }
    #endregion

    #region Image Rect

    protected void SetSizeDeltaHeight(UnityEngine.UI.Image image, float height)
    {
        // sizeDelta is relative to the anchors, so it equals the real size only when the anchors
        // coincide; a null image throws here.
        var sizeDelta = image.rectTransform.sizeDelta;
        sizeDelta.y = height;
        image.rectTransform.sizeDelta = sizeDelta;
    }

    protected void SetSizeDeltaWidth(UnityEngine.UI.Image image, float width)
    {
        var sizeDelta = image.rectTransform.sizeDelta;
        sizeDelta.x = width;
        image.rectTransform.sizeDelta = sizeDelta;
    }

    protected void SetSizeDeltaWidth(UnityEngine.UI.Text text, float width)
    {
        var sizeDelta = text.rectTransform.sizeDelta;
        sizeDelta.x = width;
        text.rectTransform.sizeDelta = sizeDelta;
    }
    #endregion

    #region for Tap Ring
    /// <summary>
    /// Unlike the scale helpers in this region, these position setters do not check for null.
    /// </summary>
    protected void SetPosX(GameObject go, float posX)
    {
        var pos = go.transform.localPosition;
        pos.x = posX;
        go.transform.localPosition = pos;
    }

    protected void SetPosY(GameObject go, float posY)
    {
        var pos = go.transform.localPosition;
        pos.y = posY;
        go.transform.localPosition = pos;
    }

    protected void SetPosZ(GameObject go, float posZ)
    {
        var pos = go.transform.localPosition;
        pos.z = posZ;
        go.transform.localPosition = pos;
    }

    protected void SetGoScale(GameObject go, float scale)
    {
        if (go != null)
        {
            go.transform.localScale = Vector3.one * scale;
        }
    }

    protected void SetScaleX(GameObject go, float scale)
    {
        if (go != null)
        {
            go.transform.localScale = new Vector3(scale, go.transform.localScale.y, go.transform.localScale.z);
        }
    }
    protected void SetScaleY(GameObject go, float scale)
    {
        if (go != null)
        {
            go.transform.localScale = new Vector3(go.transform.localScale.x, scale, go.transform.localScale.z);
        }
    }

    protected void SetRotZ(GameObject go, float rotZ)
    {
        if (go != null)
        {
            var rot = new Vector3();
            rot.z = rotZ;

            go.transform.localEulerAngles = rot;
        }
    }
    #endregion

    #region GameObject method
    /// <summary>
    /// Transform.Find matches a direct child name or a path; if nothing matches, it returns null
    /// and the .gameObject access throws.
    /// </summary>
    protected UnityEngine.UI.Image GetChildImage(GameObject parent, string name)
    {
        var go = parent.transform.Find(name).gameObject;
        return go.GetComponentInChildren<UnityEngine.UI.Image>();

    }
    #endregion

    #region Animation 再生
    /// <summary>
    /// Checks only layer 0's current state; during a transition, the current state is still the
    /// source state.
    /// </summary>
    protected bool IsPlayingAnim(Animator anim, string animName)
    {
        return anim.GetCurrentAnimatorStateInfo(0).IsName(animName);
    }
    protected bool IsPlayingAnim(Animator anim)
    {
        // normalizedTime counts completed loops, so a looping state reports false once its first
        // cycle finishes.
        return anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f;
    }

    protected void SetActiveImages(UnityEngine.UI.Image[] images, bool isActive)
	{
		// Every element must be non-null; a null entry throws partway through the loop.
		for(int i = 0; i < images.Length; i++)
		{
			images[i].gameObject.SetActive(isActive);
		}
	}
    #endregion

    #region Clone
    protected GameObject CreatePrefabClone(GameObject cloneBase, GameObject parent)
    {
		GameObject clone = Instantiate(cloneBase);
		// The clone is parented to this component's parent, not to the parent argument, which only
		// supplies the local scale and position; these match parent's placement only when both
		// share the same parent.
		clone.transform.SetParent(this.transform.parent);
        clone.transform.localScale = parent.transform.localScale;
        clone.transform.localPosition = parent.transform.localPosition;
        clone.transform.localRotation = Quaternion.identity;
        return clone;
    }
    #endregion


    /// <summary>
    /// A null or empty cue name plays nothing; otherwise the sound waits waitTime seconds of scaled
    /// time.
    /// </summary>
    protected void PlaySe(string cueName, float waitTime)
    {
        if (string.IsNullOrEmpty(cueName) == false)
        {
            StartCoroutine(CoPlaySe(cueName, waitTime));
        }
    }

    /// <summary>
    /// Stops without playing if this component's GameObject is deactivated or destroyed during the
    /// wait.
    /// </summary>
    IEnumerator CoPlaySe(string cueName, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Singleton<SoundManager>.Instance.PlaySeBySimple(cueName);
    }

    #endregion

}
