/*
 * Shows one character's result after a live. It enables the base objects, sets the character card
 * to the old level, and requests the model through CharacterCreateController; when that callback
 * arrives, it scales and offsets the model for the win or lose pose. SetParameter loads the
 * experience span of the level being shown into the level and experience controllers, and
 * StartCountUp runs both. When the experience count finishes, StartNextCountUp advances OldLv by
 * one and repeats until it reaches NowLv. SkipCountExpAndLevel jumps straight to the final level
 * and experience, and both paths move the shared OldLv.
 */
using MasterData;
using UnityEngine;

public class LiveResultYoukaiController : MonoBehaviour
{
    /// <summary> ゆうかい基本部</summary>
    [SerializeField] GameObject[] YoukaiBaseObjs;
    // ゆうかいモーションと楽器
    private readonly string WinTriggerName = "Win";
    /// <summary>
    /// Trigger names must match parameters in the character and instrument Animator controllers;
    /// PlayWin and PlayLose set them.
    /// </summary>
    private readonly string LoseTriggerName = "Lose";

    /// <summary>UI制御：</summary>
    protected LiveResultController ResultController;

    /// <summary>レベル表示：</summary>
    [SerializeField] LiveResultYoukaiLvController LvController;

    /// <summary>経験表示：</summary>
    [SerializeField] LiveResultYoukaiExpController ExpController;

    /// <summary>レベルアップ表示：GAMEOBJ</summary>
    [SerializeField] GameObject LvUpText;

    /// <summary >ゆうかいレンダラ部</summary>
    [SerializeField] GameObject[] YoukaiPanelList;

    /// <summary>ゆうかいカード</summary>
    [SerializeField] ArtistYoukaiCardController YoukaiCardControllers;

    /// <summary>加算回数</summary>
    private readonly int CountMax = 10;

    /// <summary>1回ごとの増分最低値（0.1秒で数値が変動するのでこの値にしている）</summary>
    private readonly int AddNumberMin = 10;

    /// <summary>IDごと表示変更をアニメーター側で行っているためアニメーター参照を追加</summary>
    private Animator YoukaiAnimator;

    /// <summary>アニメーター参照を追加</summary>
    private Animator InstrumentAnimator;



    /// <summary>アイドルID</summary>
    private int YoukaiID;

    /// <summary>現在のレベル</summary>
    private int NowLv;

    /// <summary>前回のレベル</summary>
    private int OldLv;

    /// <summary>現在の経験地</summary>
    private int NowExp;

    /// <summary>前回の経験地</summary>
    private int OldExp;

    /// <summary>初期化したかどうか判定用</summary>
    private bool IsInit;

    /// <summary>IDごとのモデルを格納する用 リザルト画面でモーションの切り替えを行うため設けた</summary>
    private GameObject YoukaiModel;

    /// <summary>IDごとの楽器を格納する用 リザルト画面でモーションの切り替えを行うため設けた</summary>
    private GameObject Instrument;

    /// <summary>クリアならtrue クリア・非クリアで生成後のトランスフォームが変わるため用意した。 </summary>
    private bool IsClear;

    /// <summary>ユカイ生成を行ったか判定用</summary>
    internal bool IsCreateYoukaiEnd = false;
    
    
    /// <summary>
    /// 初期
    /// </summary>
    /// <param name="controller"></param>
    /// <param name="youkaiID"></param>
    /// <param name="nowLv"></param>
    /// <param name="oldLv"></param>
    /// <param name="nowExp"></param>
    /// <param name="oldExp"></param>
    /// <param name="isClear"></param>
    public void Init(LiveResultController controller, int youkaiID, int nowLv, int oldLv, int nowExp, int oldExp, bool isClear, int instrumentIndex)
    {
        // Stored before the model is requested, because the creation callback reads it to pick win
        // or lose offsets.
        IsClear = isClear;

        foreach (var objBase in YoukaiBaseObjs)
        {
            objBase.SetActive(true);
        }

        // Reset so callers can wait for the new model; only the creation callback sets it back to
        // true.
        IsCreateYoukaiEnd = false;
        
        ResultController = controller;
        // The card starts at the old level, not the new one.
        YoukaiCardControllers.Init(youkaiID, oldLv, false, false);
        InitYoukai(youkaiID, nowLv, oldLv, nowExp, oldExp, instrumentIndex);

        IsInit = true;
    }

    /// <summary>
    /// ユカイ初期設定
    /// </summary>
    /// <param name="youkaiID"></param>
    /// <param name="nowLv"></param>
    /// <param name="oldLv"></param>
    /// <param name="nowExp"></param>
    /// <param name="oldExp"></param>
    public void InitYoukai(int youkaiID, int nowLv, int oldLv, int nowExp, int oldExp, int instrumentIndex)
    {
        YoukaiID = youkaiID;
        NowLv = nowLv;
        OldLv = oldLv;
        NowExp = nowExp;
        OldExp = oldExp;
        
        // On return the creation has only been requested; YoukaiModel, Instrument and both
        // animators stay unset until the callback runs.
        CreateCharacter(youkaiID, instrumentIndex);
    }

    /// <summary>
    /// カウントアップをスタート
    /// </summary>
    public void StartCountUp()
    {
        // Both controllers start together. Only the experience count reports completion, through
        // StartNextCountUp, which drives the level chain.
        LvController.StartCountUp();
        // Ten steps, each adding at least 10 points.
        ExpController.StartCountUp(CountMax, AddNumberMin, StartNextCountUp);
    }

    /// <summary>
    /// レベル、経験値設定
    /// </summary>
    /// <param name="isFirst"></param>
    public void SetParameter(bool isFirst)
    {
        var youkai = Database<Youkai>.Get(YoukaiID);
        // Experience thresholds come from the parameter rows for OldLv and the next level; the bar
        // shows only the part of experience inside that level.
        var oldParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(YoukaiID, OldLv);
        var oldToNewParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(YoukaiID, OldLv + 1);

        int initScore = 0;

        if (oldParameter != null && oldToNewParameter != null)
        {
            // The target is NowExp relative to the level start, capped at the level's width once
            // the next threshold is passed. Example: thresholds 100 and 250 with NowExp 180 give
            // 80. NowExp 300 gives 150, a full level, and the chain then continues at the next
            // level.
            if (NowExp < oldToNewParameter.Exp())
            {
                initScore = NowExp - oldParameter.Exp();
            }
            else
            {
                initScore = oldToNewParameter.Exp() - oldParameter.Exp();
            }
        }

        int oldScore = 0;
        // Only the first pass starts from the old experience (OldExp 120 starts at 20 in the
        // example); chained passes for later levels start at 0.
        if (isFirst && oldParameter != null)
        {
            oldScore = OldExp - oldParameter.Exp();
        }

        // Stays -1 when either row is missing, for example when there is no row for the next
        // level; otherwise the example gives 250 - 100 - 1 = 149.
        int expMax = -1;
        if (oldParameter != null && oldToNewParameter != null)
        {
            expMax = oldToNewParameter.Exp() - oldParameter.Exp() - 1;
        }

        int maxValue = YoukaiParameterDatabase.GetLevelMax(YoukaiID);

        // The level display gets OldLv as both start and target, with the level cap as its
        // maximum, so each pass shows the level currently being filled.
        LvController.Init(ResultController, OldLv, OldLv, maxValue);
        ExpController.Init(ResultController, initScore, oldScore, expMax);
    }

    /// <summary>
    /// カウントアップ開始
    /// </summary>
    private void StartNextCountUp()
    {
        // 現在のレベルから上がっていれば続きのカウントアップを回す
        if (OldLv < NowLv)
        {
            // Each completion moves up one level. For OldLv 3 and NowLv 5 this branch runs twice;
            // the third completion finds the two equal, and the chain stops.
            OldLv++;
            SetActiveLvUp();
            // false makes the new level's count start from 0 experience.
            SetParameter(false);
            StartCountUp();
        }
    }

    /// <summary>
    /// カウントしている数値が終わったかどうか用
    /// </summary>
    /// <returns>trueによって繰上げを行う</returns>
    public bool IsEndCountUp()
    {
        // True only after both controllers have finished or been marked finished by a skip.
        return ((LvController.IsCountUpFinish == true) && (ExpController.IsCountUpFinish == true));
    }

    /// <summary>
    /// レベルアップ表示を有効にする
    /// </summary>
    private void SetActiveLvUp()
    {
        LvUpText.SetActive(true);
        // The fanfare plays for each level gained during the chain, and once on a skip that
        // crosses a level.
        ResultController.PlaySe(SoundDefine.SeNumber.Fanfare);
    }

    /// <summary>
    /// キャラクター生成
    /// </summary>
    private void CreateCharacter(int youkaiID, int instrumentIndex)
    {
        var youkai = Database<Youkai>.Get(youkaiID);
        // Instrument index 1, 2 and 3 pick the second, third and fourth instrument model ids; any
        // other value, including 0, keeps the first.
        var instrumentID = youkai.InstrumentModelId();
        if (instrumentIndex == 3) // 太鼓
        {
            instrumentID = youkai.InstrumentModelId4();
        }
        else if (instrumentIndex == 2) // ドラム
        {
            instrumentID = youkai.InstrumentModelId3();
        }
        else if (instrumentIndex == 1) // ベース
        {
            instrumentID = youkai.InstrumentModelId2();
        }

        Debug.Log("LiveResultYoukaiController.CreateCharacter ; youkaiID=" + youkaiID);

        // The panel is picked by the screen rate cast to int, so YoukaiPanelList needs an entry
        // for each rate value; the lambda runs once the model is ready.
        CharacterCreateController.SetReq(youkaiID, YoukaiPanelList[(int)GameManager.Instance.GetScreenRate()], (model, instrument, animator) =>
        {
                        
            var YoukaiModelID = YoukaiDatabase.GetYoukaiModelIDFromYoukaiID(youkaiID);
            var YoukaiResultCharacterModel = Database<YoukaiModel>.Get(YoukaiModelID);

            // InstrumentAnimator is read from the instrument object whatever the animator argument
            // is, while Instrument itself is kept only when that argument is non-null.
            YoukaiAnimator = model.GetComponent<Animator>();
            InstrumentAnimator = instrument.GetComponent<Animator>();

            IsCreateYoukaiEnd = true;

            YoukaiModel = model;
            //Animatorがnullなら楽器は代入しない 
            if (animator != null)
            {
                Instrument = instrument;
            }

            // Scale and offsets come from the model's master row: win offsets apply on clear, lose
            // offsets otherwise.
            var scale = YoukaiResultCharacterModel.ResultScale();
            float posX = 0;
            float posY = 0;
            if (IsClear)
            {
                posX = YoukaiResultCharacterModel.ResultWinAddPosX();
                posY = YoukaiResultCharacterModel.ResultWinAddPosY();
            }
            else
            {
                posX = YoukaiResultCharacterModel.ResultLoseAddPosX();
                posY = YoukaiResultCharacterModel.ResultLoseAddPosY();
            }

            // 配置やスケールの調整。微調整した結果をモデルごとにスライダーで設定した値分足す
            ReSetModelAndInstrument(scale, posX, posY);
            
        }, true, false, false, instrumentID);
    }

    /// <summary>
    /// 勝利モーション再生
    /// </summary>
    public void PlayWin()
    {
        // The animators are null until creation finishes, so a call before then does nothing.
        if(YoukaiAnimator != null)
            YoukaiAnimator.SetTrigger(WinTriggerName);
        if (InstrumentAnimator != null)
            InstrumentAnimator.SetTrigger(WinTriggerName);
    }

    /// <summary>
    /// 敗北モーション再生
    /// </summary>
    public void PlayLose()
    {
        if (YoukaiAnimator != null)
            YoukaiAnimator.SetTrigger(LoseTriggerName);
        
        if(InstrumentAnimator != null)
            InstrumentAnimator.SetTrigger(LoseTriggerName);
    }

    private void ReSetModelAndInstrument( float scale, float posX, float posY)
    {
        // Scale is uniform. The offset is added to the current local position, so it moves the
        // model relative to where creation placed it, and it would add again if applied twice.
        YoukaiModel.transform.localScale = new Vector3(scale, scale, scale);
        YoukaiModel.transform.localPosition += new Vector3(posX, posY, 0);

        // The instrument gets the same scale and offset only when the creation callback kept it.
        if(Instrument != null)
        {
            Instrument.transform.localScale = new Vector3(scale, scale, scale);
            Instrument.transform.localPosition += new Vector3(posX, posY, 0);
        }
    }

    /// <summary>
    /// カウントアップスキップ（タップ時に使用）
    /// </summary>
    public void SkipCountExpAndLevel()
    {
        var youkai = Database<Youkai>.Get(YoukaiID);
        // Same span calculation as SetParameter, but for the final level NowLv.
        var oldParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(YoukaiID, NowLv);
        var oldToNewParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(YoukaiID, NowLv + 1);

        int initScore = 0;

        if (oldParameter != null && oldToNewParameter != null)
        {
            if (NowExp < oldToNewParameter.Exp())
            {
                initScore = NowExp - oldParameter.Exp();
            }
            else
            {
                initScore = oldToNewParameter.Exp() - oldParameter.Exp();
            }
        }

        int oldScore = 0;
        // The start equals the current experience inside the level. In the usual case start and
        // target match, so the display lands on the final value without counting: thresholds 100
        // and 250 with NowExp 180 give 80 for both.
        if (oldParameter != null)
        {
            oldScore = NowExp - oldParameter.Exp();
        }

        int expMax = -1;
        if (oldParameter != null && oldToNewParameter != null)
        {
            expMax = oldToNewParameter.Exp() - oldParameter.Exp() - 1;
        }

        // ユカイのレベルが変わっていたらエフェクトを出す等の処理を行う（カウントアップスキップ時は来ないので・・・）
        if (OldLv < NowLv)
        {
            SetActiveLvUp();
        }

        // Setting OldLv to NowLv ends any chain, because a later StartNextCountUp finds no level
        // left to advance.
        OldLv = NowLv;
        OldExp = NowExp;

        // Both coroutine stops are requested before the Init calls below load the final values.
        LvController.StopCoroutine("CoCountUp");
        ExpController.StopCoroutine("CoCountUp");

        int maxValue = YoukaiParameterDatabase.GetLevelMax(YoukaiID);

        // The level display shows NowLv directly, as both start and target.
        LvController.Init(ResultController, NowLv, NowLv, maxValue);
        ExpController.Init(ResultController, initScore, oldScore, expMax);
    }
}
