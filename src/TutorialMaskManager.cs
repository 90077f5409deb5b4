/*
 * Loads a tutorial mask prefab from Resources, parents it under an object the caller gives, and
 * keeps it until its hooked button is clicked. Init picks the prefab by MaskType. For
 * StageSelectPlay it also loads a second mask, whose hooks take the three stage-info buttons. Init
 * then routes the main mask's click to OnClick and stores the close callback. OnClick destroys the
 * stored masks, clears their fields and calls that callback, so Init must run before a click does
 * anything.
 */
using System;
using UnityEngine;

public class TutorialMaskManager : Singleton<TutorialMaskManager>
{
    private GameObject MaskObject;
    /// <summary>
    /// Only a StageSelectPlay Init assigns this field, and OnClick clears it.
    /// </summary>
    private GameObject MaskObject2;
    /// <summary>
    /// OnClick calls this after the masks are destroyed; a later Init replaces it.
    /// </summary>
    private Action CloseCallback;

    private readonly string PrefabHomeEnsouPath = "Prefabs/Tutorial/MaskBLHomeEnsouButtonMask";
    private readonly string PrefabHomeLiveBattlePath = "Prefabs/Tutorial/MaskBRHomeLiveBattleButtonMask";
    private readonly string PrefabPlayPath = "Prefabs/Tutorial/MaskBRPlayButtonMask";
    private readonly string PrefabStageSelectPath = "Prefabs/Tutorial/MaskCCStageSelectButtonMask";
    private readonly string PrefabStageSelectPlayPath = "Prefabs/Tutorial/MaskBRStageSelectPlayButtonMask";
    private readonly string PrefabStageSelectPlayPath2 = "Prefabs/Tutorial/MaskBRStageSelectPlayButtonMask2";

    /// <summary>
    /// Each value picks one prefab path in Init; StageSelectPlay loads two prefabs.
    /// </summary>
    public enum MaskType
    {
        HomeEnsou,
        HomeLiveBattle,
        Play,
        StageSelect,
        StageSelectPlay,
    }

    public void Init(MaskType maskType, string buttonObjectNameFullPath, GameObject parent, Action closeCallback)
    {
        GameObject maskGameObject = null;
        if (maskType == MaskType.HomeEnsou)
        {
            // Instantiate clones the loaded asset, and the as-cast gives null when the clone is
            // not a GameObject, which the check below guards.
            maskGameObject = Instantiate(Resources.Load(PrefabHomeEnsouPath)) as GameObject;
            if (maskGameObject != null)
            {
                // SetParent without a second argument keeps the world transform, so the scale and
                // anchored position are reset right after it.
                maskGameObject.transform.SetParent(parent.transform);
                RectTransform prefabRect = maskGameObject.GetComponent<RectTransform>();
                // The negative x scale mirrors this mask horizontally; the other mask types use
                // Vector3.one.
                maskGameObject.transform.localScale = new Vector3(-1, 1, 1);
                prefabRect.anchoredPosition3D = Vector3.zero;
            }
        }
        else if (maskType == MaskType.HomeLiveBattle)
        {
            maskGameObject = Instantiate(Resources.Load(PrefabHomeLiveBattlePath)) as GameObject;
            if (maskGameObject != null)
            {
                maskGameObject.transform.SetParent(parent.transform);
                RectTransform prefabRect = maskGameObject.GetComponent<RectTransform>();
                maskGameObject.transform.localScale = Vector3.one;
                prefabRect.anchoredPosition3D = Vector3.zero;
            }
        }
        else if (maskType == MaskType.Play)
        {
            maskGameObject = Instantiate(Resources.Load(PrefabPlayPath)) as GameObject;
            if (maskGameObject != null)
            {
                maskGameObject.transform.SetParent(parent.transform);
                RectTransform prefabRect = maskGameObject.GetComponent<RectTransform>();
                maskGameObject.transform.localScale = Vector3.one;
                prefabRect.anchoredPosition3D = Vector3.zero;
            }
        }
        else if (maskType == MaskType.StageSelect)
        {
            maskGameObject = Instantiate(Resources.Load(PrefabStageSelectPath)) as GameObject;
            if (maskGameObject != null)
            {
                maskGameObject.transform.SetParent(parent.transform);
                RectTransform prefabRect = maskGameObject.GetComponent<RectTransform>();
                maskGameObject.transform.localScale = Vector3.one;
                prefabRect.anchoredPosition3D = Vector3.zero;
            }
        }
        else if (maskType == MaskType.StageSelectPlay)
        {
            maskGameObject = Instantiate(Resources.Load(PrefabStageSelectPlayPath)) as GameObject;
            if (maskGameObject != null)
            {
                maskGameObject.transform.SetParent(parent.transform);
                RectTransform prefabRect = maskGameObject.GetComponent<RectTransform>();
                maskGameObject.transform.localScale = Vector3.one;
                prefabRect.anchoredPosition3D = Vector3.zero;
            }

            // The second mask sits under the same parent as the first and is stored in
            // MaskObject2, so one OnClick removes both.
            GameObject maskGameObject2 = Instantiate(Resources.Load(PrefabStageSelectPlayPath2)) as GameObject;
            if (maskGameObject2 != null)
            {
                maskGameObject2.transform.SetParent(parent.transform);
                RectTransform prefabRect = maskGameObject2.GetComponent<RectTransform>();
                prefabRect.anchoredPosition3D = Vector3.zero;
                maskGameObject2.transform.localScale = Vector3.one;
                TutorialMask tutorialMask2 = maskGameObject2.GetComponent<TutorialMask>();
                // These three hooks get no callback, so only the main mask's button leads to
                // OnClick.
                tutorialMask2.TakeStageInfoClassButton();

                this.MaskObject2 = maskGameObject2;
            }
        }

        // The main mask's hook is given OnClick; the close callback is stored for OnClick to call
        // later.
        TutorialMask tutorialMask = maskGameObject.GetComponent<TutorialMask>();
        tutorialMask.Init(buttonObjectNameFullPath, OnClick);
        this.MaskObject = maskGameObject;
        this.CloseCallback = closeCallback;
    }

    private void OnClick()
    {
        // マルチタッチ時はタッチを無視する
        if (Input.touchCount > 1)
        {
            // Returning here leaves the masks and the callback in place, so a later single-touch
            // click can still close them.
            return;
        }

        if (this.MaskObject != null)
        {
            Destroy(this.MaskObject);
            // Clearing the field after Destroy makes a repeated click skip this block.
            this.MaskObject = null;
        }

        if (this.MaskObject2 != null)
        {
            Destroy(this.MaskObject2);
            this.MaskObject2 = null;
        }

        if (this.CloseCallback != null)
        {
            // The callback runs only after both masks are destroyed, so it sees the UI without
            // them.
            this.CloseCallback();
        }
    }
}
