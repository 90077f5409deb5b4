/*
 * Runs a sample asset bundle load. Start copies the static version list, sets up the
 * AssetBundleManager singleton with that list, a server location and a retry callback, then runs
 * Test. Test either logs local mode or starts the download flow, polling it each frame to show
 * partition progress. It then logs any error and loads two text assets by yielded coroutine and
 * two with LoadAssetAsync, storing their text in Test1 and Test2. The language buttons set
 * CurrentLanguage, clear the manager's cache and bundles, and rerun Test so the language-prefixed
 * paths resolve under the new language.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class AssetBundleTest : MonoBehaviour
{
    // テストデータ 
    // バージョンに対応したアセットバンドルの名前、ハッシュを一つずつ作成
    // 例えばv1のCommon/testdata/test.txtにはハッシュ1、v2のCommon/testdata/test.txtにはハッシュ2と差分をつける時
    // 同じアセットバンドル名、ハッシュを２つ用意してください
    // 何も変更がない場合は１つでもかまいません
    private static readonly List<AssetBundleDataStructure.AssetBundleVersionData> AllVersionDataList = new List<AssetBundleDataStructure.AssetBundleVersionData>()
    {
        new AssetBundleDataStructure.AssetBundleVersionData( 1, "cn/testdata/test", "d8bacf239a698d39822976aa48bf5af4", 0, 0),
        new AssetBundleDataStructure.AssetBundleVersionData( 1, "cn/testdata/test2", "1f515e3f3836f2c336b4f8a1de369472", 0, 0),
        new AssetBundleDataStructure.AssetBundleVersionData( 13, "common/testdata/test_common", "04f2311a314bfba9f70acfd209c2c88c", 0, 0),
        new AssetBundleDataStructure.AssetBundleVersionData( 13, "common/testdata/test_common2", "025ac6e6d4ce74ea1b0d55f39e307927", 0, 0),
        new AssetBundleDataStructure.AssetBundleVersionData( 14, "en/testdata/test", "4ff2b6232784eb085c975fab7ff416fc", 0, 0),
        new AssetBundleDataStructure.AssetBundleVersionData( 14, "en/testdata/test2", "2c53f8bf220af0f6112d7fe9135d4777", 0, 0),
        new AssetBundleDataStructure.AssetBundleVersionData( 15, "ja/testdata/test", "991342673ed7c28e12e9017da91f504b", 0, 0),
        new AssetBundleDataStructure.AssetBundleVersionData( 15, "ja/testdata/test2", "893bf7eed0d996c301383441bc9607f7", 0, 0),
        new AssetBundleDataStructure.AssetBundleVersionData( -1, "FirstDownloadDataHashString", "c612d2fa1975fb4d9b80dea9b1c50be3", -1, 0),
    };

    /// <summary>
    /// Holds a new list with the same elements as AllVersionDataList, so changes the manager makes
    /// to its list leave the static one as it was.
    /// </summary>
    private List<AssetBundleDataStructure.AssetBundleVersionData> CurrentVersionDataList;

    /// <summary>
    /// First segment of the language-specific asset paths used in Test, for example
    /// "ja/testdata/test.txt".
    /// </summary>
    string CurrentLanguage = "ja";

    // UI 
    [SerializeField]
    private Text ProgressText;

    /// <summary>
    /// Each field is written first by a coroutine load and later by an async load, so its final
    /// value is whichever callback ran last.
    /// </summary>
    string Test1;
    string Test2;


    /// <summary>
    /// Init has to come before the version list, server location and retry callback are set, and
    /// all of these come before Test starts a download.
    /// </summary>
    IEnumerator Start()
    {
        CurrentVersionDataList = new List<AssetBundleDataStructure.AssetBundleVersionData>(AllVersionDataList);

		Debug.Log("## ■AssetBundleManager初期化");

		// マネージャ初期化
		AssetBundleManager.Instance.Init();

        // 現在のアセットバンドル、ハッシュ情報の一覧
        AssetBundleManager.Instance.SetAssetBundleVersionDataList(CurrentVersionDataList);

        // URLは仮
        AssetBundleManager.Instance.SetServerURL("http://assetbundle.example/develop/BuildAssetBundles/iOS");

        // The manager calls this with an action that acts as the dialog's OK button. OnRetry calls
        // that action at once, so every retry goes ahead without a prompt.
        AssetBundleManager.Instance.OpenRetryDialogCallback = OnRetry;


        Debug.Log("## ========== 最初に全言語落とします ==========");

        yield return StartCoroutine(Test());

    }

    IEnumerator Test()
    {
        // In local asset bundle mode no download runs, and execution goes straight to the error
        // check and the loads.
        if ( AssetBundleManager.Instance.UseResourceType == AssetBundleManager.ResourceType.LocalAssetBundle)
        {
            Debug.Log("## ■AssetBundleManagerローカル読みモード");
        }

        // 設定でダウンロードモードにした場合ダウンロードをする。
        // ダウンロードフローが終わったら処理を抜ける
        else
        {
            Debug.Log("## ■AssetBundleManagerダウンロード");

            // The download flow is started without a yield. The loop below polls ProcessIsDone
            // once per frame, which lets it refresh the progress text while the flow runs.
            StartCoroutine(AssetBundleManager.Instance.StartDownloadAssetBundleFlow(false, false));

            while (!AssetBundleManager.Instance.ProcessIsDone)
            {

                {
                    // Shows partitions done against the total; with 3 of 10 finished the text
                    // reads "Downloading : 3/10".
                    string progress = "Downloading : " + AssetBundleManager.Instance.PartitionCountProgress  +  "/" + AssetBundleManager.Instance.PartitionCount;

                    ProgressText.text = progress;
                }

                yield return null;
            }

        }

        // エラーのみ処理
        if (!AssetBundleManager.Instance.ProcessIsSuccess && !string.IsNullOrEmpty(AssetBundleManager.Instance.ErrorMessage) )
        {
            // Logged only when the flow failed and an error message is present. Loading continues
            // afterwards either way.
            Debug.Log("## Error occured => " + AssetBundleManager.Instance.ErrorMessage);
        }

        // コルーチンで例読み込み
        Debug.Log("## ■AssetBundleManagerのコルーチンロード");

        // Yielding here makes each coroutine load finish before the next one starts.
        yield return StartCoroutine(AssetBundleManager.Instance.LoadAsset<TextAsset>("common/testdata/test_common.txt", (asset) => { 

            Debug.Log("## コルーチン読み込み結果=>" + asset.text);
            Test1 = asset.text;
            
        } ));

        // The path is built from CurrentLanguage; with "en" it becomes "en/testdata/test2.txt".
        yield return StartCoroutine(AssetBundleManager.Instance.LoadAsset<TextAsset>( CurrentLanguage + "/testdata/test2.txt", (asset) => { 

            Debug.Log("## コルーチン読み込み結果=>" + asset.text);
            Test2 = asset.text;
            
        } ));


        // 非同期でロード例
        Debug.Log("## ■AssetBundleManagerの非同期ロード");

        // Common/ Test1 
        AssetBundleManager.Instance.LoadAssetAsync<TextAsset>("common/testdata/test_common2.txt", (asset) => { 

            // LoadAssetAsync is not awaited, so Test can end before these callbacks run, and they
            // then overwrite Test1 and Test2.
            Debug.Log("## 非同期読み込み結果=>" + asset.text);
            Test1 = asset.text;


        } );
        AssetBundleManager.Instance.LoadAssetAsync<TextAsset>( CurrentLanguage + "/testdata/test.txt", (asset) => { 

            Debug.Log("## 非同期読み込み結果=>" + asset.text);
            Test2 = asset.text;

        });

    }

    /// <summary>
    /// Logs the bundle and asset being retried, then presses OK by calling the supplied action.
    /// </summary>
    private void OnRetry( System.Action pushRetryDialogOkButton, string assetBundlePath, string assetPath  )
    {
        Debug.Log("## Retry : " + assetBundlePath + "/" + assetPath);
        pushRetryDialogOkButton();
    }




    /// <summary>
    /// Each language button repeats the same steps: set CurrentLanguage, call FlushCache and
    /// RemoveAssetBundle, then restart Test.
    /// </summary>
    public void OnClickJapanButton()
    {
        Debug.Log("## ========== Chagnge Language -> Japan ==========");

        CurrentLanguage = "ja";

        // 状態をクリア
        AssetBundleManager.Instance.FlushCache();
        // Both clearing calls come before Test restarts, so the new run begins its download flow
        // and loads again for the new language.
        AssetBundleManager.Instance.RemoveAssetBundle();

        // Test is started without stopping any run left over from an earlier click, so two runs
        // can overlap.
        StartCoroutine(Test());
    }

    public void OnClickEnglishButton()
    {
        Debug.Log("## ========== Chagnge Language -> English ==========");

        CurrentLanguage = "en";

        AssetBundleManager.Instance.FlushCache();
        AssetBundleManager.Instance.RemoveAssetBundle();

        
        StartCoroutine(Test());
    }
    public void OnClickChineseButton()
    {
        Debug.Log("## ========== Chagnge Language -> Chinese ==========");

        CurrentLanguage = "cn";

        AssetBundleManager.Instance.FlushCache();
        AssetBundleManager.Instance.RemoveAssetBundle();

        
        StartCoroutine(Test());


    }

}
