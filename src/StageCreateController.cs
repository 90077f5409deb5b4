/*
 * Loads a stage model prefab from Resources for a live stage ID, taking the attack or rhythm
 * folder and model name from the stage's master data. A coroutine hosted by the GameManager
 * singleton builds the instance. The instance is parented, kept hidden, then shown, stored in
 * CreatedGameObject and passed to the callback.
 */
using MasterData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// ゲーム内Stage.
/// </summary>
public class StageCreateController : MonoBehaviour
{
    public static readonly string RhythmStageModelPath = "3D/Bg/RhythmStage/";
    public static readonly string AttackStageModelPath = "3D/Bg/AttackStage/";

    public  static GameObject CreatedGameObject{ get; private set; }

    public delegate void OnCallbackEvent(GameObject stage);
    private OnCallbackEvent  CallbackFunction;

    public static GameObject SetReq(int liveStageID, GameObject parent, OnCallbackEvent eventCallback = null, bool isAttack = false)
    {
        LiveStage liveStageData = Database<LiveStage>.Get(liveStageID);
        if (liveStageData != null)
        {
            if (isAttack)
            {
                var modelPath = AttackStageModelPath + liveStageData.AttackModePath();
                var modelName = liveStageData.AttackModeModel();

                // StartCoroutine needs a MonoBehaviour, and since this method is static the
                // GameManager singleton hosts the coroutine.
                Singleton<GameManager>.Instance.StartCoroutine(CoCreate(modelPath, modelName, parent, eventCallback));
            }
            else
            {
                var modelPath = RhythmStageModelPath + liveStageData.Path();
                var modelName = liveStageData.Model();

                Singleton<GameManager>.Instance.StartCoroutine(CoCreate(modelPath, modelName, parent, eventCallback));
            }
        }
        else
        {
            Debug.LogError("Error:背景データが取得できませんでした. [liveStageID]=" + liveStageID);
        }
        // Returns null on every path; the model arrives later through CreatedGameObject or the
        // callback.
        return null;
    }

    private static IEnumerator CoCreate(string modelPath, string modelName, GameObject parent, OnCallbackEvent eventCallback)
    {
        GameObject model = null;
        bool loop = false;

        // For calls from SetReq the joined path includes the folder prefix, so it is not empty and
        // the load runs.
        if (!string.IsNullOrEmpty(modelPath + modelName))
        {
            model = (GameObject)Instantiate(Resources.Load<GameObject>(modelPath + modelName));

            if (model.GetComponent<MaterialController>())
            {
                model.GetComponent<MaterialController>().ReassignShader();
            }

            if (parent != null) model.transform.SetParent(parent.transform);
            // Stays inactive until after the wait below, then is activated once shader
            // reassignment and parenting are done.
            model.SetActive(false);
        }

        while (loop)
        {
            yield return 0;
        }

        model.SetActive(true);

        // Overwritten by each creation, so it refers only to the most recently built stage.
        CreatedGameObject = model;
        if (eventCallback != null)
        {
            eventCallback(model);
        }

        yield break;
    }
}
