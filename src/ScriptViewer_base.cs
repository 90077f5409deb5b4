/*
 * Lists every TextAsset under FilePath as a button labelled with the asset name. Pressing a button
 * parses that asset's text into a ParsedScript and passes it to a newly created
 * AdventureScriptController to run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScriptViewer_base : SceneBase {
    [SerializeField] private string FilePath;
    [SerializeField] private GameObject NodeObject;
    [SerializeField] private Transform ListViewContentTransform;

    private GameObject ScriptController;
    private List<string> TextFileList = new List<string>();

    protected override IEnumerator OnStart() {
        // 指定したパスからスクリプトを読み出す
        var objArray = Resources.LoadAll(FilePath, typeof(TextAsset));
        // TextFileList and the spawned items are filled in the same order, so list entry i always
        // belongs to the i-th button.
        for (int i = 0; i < objArray.Length; i++) {
            TextFileList.Add(objArray[i].ToString());
            GameObject item = Instantiate(NodeObject, ListViewContentTransform, false);
            // A per-iteration copy is needed because the lambda would otherwise capture the shared
            // loop variable, and every button would read the index past the end.
            int index = i;
            item.GetComponentInChildren<Button>().onClick.AddListener(() => OnClickScriptStartButton(TextFileList[index]));
            Text text = item.GetComponentInChildren<Text>();
            text.text = objArray[i].name;
        }
        yield break;
    }

    void OnClickScriptStartButton(string fileData) {
        // 読み込んだ文字列をシナリオパース
        ParsedScript adventureScript = ScriptParser.ParseScript(fileData);

        ScriptController = AdventureScriptController.CreateAdventureScriptController();
        AdventureScriptController controller = ScriptController.GetComponent<AdventureScriptController>();

        // 読み込んだスクリプト情報をセットして、開始のリクエスト
        controller.SetScript(adventureScript);
        controller.StartScript();
    }

    public override IEnumerator RestartScene() {
        yield break;
    }
}
