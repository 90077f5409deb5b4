/*
 * Holds the inspector data for one live tutorial: whisper lines, face types and voices, the
 * explanation pages, the follow-up next-page lines and an optional branch for a No answer.
 * LiveTutorialManager and DescriptionDisp read these arrays by index. The two boss subclasses
 * start a coroutine on Awake that asks ImageDataManager for two tutorial images and stores them in
 * DescriptionSprites slots 0 and 1 through callbacks. The coroutine does not wait for the loads,
 * so the slots fill whenever the callbacks run.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// チュートリアルのリソース
/// </summary>
public class LiveTutorialResources : MonoBehaviour {

    /// <summary>
    /// Index 0 is the first line, 1 follows a No, 2 is the last line after Yes, 3 is the last line
    /// after No; LiveTutorialManager indexes it by its MessageType value.
    /// </summary>
    [Header("0最初、1選択No、2Yes最後、3No最後")]
    [SerializeField]
    internal string[]
        WhisperSerif;

    [Header("0最初、1選択No、2Yes最後、3No最後")]
    [SerializeField]
    internal int[]
        WhisperFaceType;

    /// <summary>
    /// LiveTutorialManager reads index 0 at the start, 2 after No and 4 when the final window
    /// opens.
    /// </summary>
    [Header("0最初、1選択Yes、2選択No、3No最後、4最終Window開く、5Yes最後")]
    [SerializeField]
    internal string[]
        WhisperSerifVoice;

    /// <summary>
    /// Its length is the page count that DescriptionDisp uses.
    /// </summary>
    [SerializeField]
    internal Sprite[]
        DescriptionSprites;

    [SerializeField]
    internal string[]
        Descriptions;

    [SerializeField]
    internal string[]
        DescriptionVoice;

    [SerializeField]
    internal Sprite[]
        DescriptionWhisperFace;

    // セリフ補充コンテンツ
    [Header("セリフ補充リソース")]
    [SerializeField]
    internal string[]
        WhisperNextPageSerifs;

    /// <summary>
    /// Indexed like WhisperNextPageSerifs, by MessageType value.
    /// </summary>
    [SerializeField]
    internal int[]
        WhisperNextPageFaceType;

    [SerializeField]
    internal string[]
        WhisperNextPageVoices;


    // セリフ分岐コンテンツ
    [Header("セリフ分岐リソース")]
    [Header("セリフ分岐回数フラグ")]
    [SerializeField]
    internal bool
        IsBranchForSelectedNo;

    [SerializeField]
    internal string
        BranchForSelectedNoWhisperSerif;

    [SerializeField]
    internal int
        BranchForSelectedNoWhisperFaceType;

    [Header("0最初、1選択Yes、2選択No、3No最後、4最終Window開く、5Yes最後")]
    [SerializeField]
    internal string
        BranchForSelectedNoWhisperVoice;
}

/// <summary>
/// ボス用のリソース
/// </summary>  
public class LiveTutorialResourcesBossDaikokaisencho : LiveTutorialResources {
	void Awake()
	{
		// DescriptionSprites must already have at least two elements, since the callbacks write
		// slots 0 and 1.
		StartCoroutine(Init());
	}

	IEnumerator Init()
	{
		Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.Tutorial, "img_tutorial_boss_06_01", (sprite) => {DescriptionSprites[0] = sprite; });
		Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.Tutorial, "img_tutorial_boss_06_02", (sprite) => {DescriptionSprites[1] = sprite; });

		yield break;
	}
}

/// <summary>
/// ボス用のリソース
/// </summary>   
public class LiveTutorialResourcesBossGalactalian : LiveTutorialResources {
	void Awake()
	{
		StartCoroutine(Init());
	}

	IEnumerator Init()
	{
		Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.Tutorial, "img_tutorial_boss_10_01", (sprite) => {DescriptionSprites[0] = sprite; });
		Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.Tutorial, "img_tutorial_boss_10_02", (sprite) => {DescriptionSprites[1] = sprite; });

		yield break;
	}
}
