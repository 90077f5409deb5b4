/*
 * Singleton that instantiates the tutorial panel and skip-button prefabs from Resources the first
 * time it needs them. It reparents both on every Init and forwards page data and open requests to
 * the panel's TutorialImageDescription. Init must run before AddPageData or Open, since
 * DescriptionObject is null until then.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialImageDescriptionManager : Singleton<TutorialImageDescriptionManager>
{
    private readonly string PrefabPath = "Prefabs/Tutorial/TutorialImageDescriptionObject";
    private readonly string SkipButtonPrefabPath = "Prefabs/Tutorial/SkipButtonCanvas";

    private GameObject DescriptionObject;
    private GameObject SkipButtonObject;

    public void Init(GameObject parent)
    {
        if (DescriptionObject == null)
        {
            DescriptionObject = Object.Instantiate(Resources.Load(PrefabPath)) as GameObject;
        }
        DescriptionObject.transform.SetParent(parent.transform);
        DescriptionObject.transform.localPosition = Vector3.zero;
        DescriptionObject.transform.localScale = Vector3.one;

        if (SkipButtonObject == null)
        {
            SkipButtonObject = Object.Instantiate(Resources.Load(SkipButtonPrefabPath)) as GameObject;
        }
        Transform skipParent = null;
        // The skip button goes under the parent's grandparent, and to the scene root if that is
        // null. The parent itself must have a parent.
        if (parent.transform.parent.transform.parent != null)
        {
            skipParent = parent.transform.parent.transform.parent.transform;
        }

        SkipButtonObject.transform.SetParent(skipParent);
        SkipButtonObject.transform.localPosition = Vector3.zero;
        SkipButtonObject.transform.localScale = Vector3.one;

      
        // This also clears the panel's page list, so pages must be added after Init.
        DescriptionObject.GetComponent<TutorialImageDescription>().Init(SkipButtonObject);
    }

    public void AddPageData(TutorialImageDescription.PageData pageData)
    {
        DescriptionObject.GetComponent<TutorialImageDescription>().AddPageData(pageData);
    }

    public void OpenWithPageData(List<TutorialImageDescription.PageData> pageDataList, GameObject parent, System.Action endCallback)
    {
        // Opening with a list re-runs Init, so the objects are reparented under this call's
        // parent.
        Init(parent);
        DescriptionObject.GetComponent<TutorialImageDescription>().OpenWithPageData(pageDataList, endCallback, SkipButtonObject);
    }

    public void Open(System.Action endCallback)
    {
        DescriptionObject.GetComponent<TutorialImageDescription>().Open(endCallback);
    }
}
