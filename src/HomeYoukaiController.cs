/*
 * Spawns the current unit's characters and instruments on the home screen, places them in up to
 * five slots, and adds tap colliders. Init clears earlier objects and, unless the home tutorial is
 * still pending, calls SetYoukai, which requests one model per filled slot. Each request's
 * callback fills the slot lists and sets IsCreateCharaEnd once every requested slot has a model.
 * The SetCharaPos coroutine waits for that flag, moves neighbours away from large center or side
 * characters, aligns instruments, resets animators, adds colliders and finally sets IsSetCharaEnd.
 * All slot lists share one index, and index 2 (Chara3) is the center.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeYoukaiController : MonoBehaviour
{
    //ユニットにつき最大妖怪数
    private enum CharaNum
    {
        Chara1 = 0,
        Chara2 = 1,
        Chara3 = 2,
        Chara4 = 3,
        Chara5 = 4,
        Max
    }

    /// <summary>
    /// Five parallel per-slot lists; an empty slot holds null in each, so readers check for null or
    /// a size of 0 before using a slot.
    /// </summary>
    private List<GameObject> CharaList = new List<GameObject>();
    private List<GameObject> InstrumentList = new List<GameObject>();
    private List<Animator> CharaAnimatorList = new List<Animator>();
    private List<Animator> InstrumentAnimatorList = new List<Animator>();
    private List<HomeYoukaiAnimController> YoukaiAnimController = new List<HomeYoukaiAnimController>();

    //★の数が大(３)の場合、配置場所を変更する必要があるので配置座標が設定されたオブジェクトそれぞれ３つ用意する
    [SerializeField]
    private Transform[] YoukaiSmallSizeTransFormList;
    [SerializeField]
    private Transform[] YoukaiMediumSizeTransFormList;
    [SerializeField]
    private Transform[] YoukaiLargeSizeTransFormList;
    /// <summary>
    /// Holds each slot's size rank from YoukaiModel.Size, with 4 stored as 3. A value of 0 means no
    /// character was requested, and both the creation check and the layout rely on that.
    /// </summary>
    private int[] CharaSizeList = new int[(int)CharaNum.Max];

    //★3の妖怪と被らないようにするとき位置調整用の定数
    private readonly float CenterYoukaiPosXAdj = 0.55f;
    private readonly float CenterYoukaiPosZAdj = 0.85f;
    /// <summary>
    /// Extra x push for the outer slot next to a size-3 side character, clamped to that slot's
    /// large-size position.
    /// </summary>
    private readonly float BothSidesYoukaiPosXAdj = 0.6f;

    /// <summary>
    /// IsCreateCharaEnd gates SetCharaPos, and IsSetCharaEnd is set at the end of SetCharaPos after
    /// the colliders are added.
    /// </summary>
    internal bool IsCreateCharaEnd;
    internal bool IsSetCharaEnd;

    /// <summary>
    /// Base instrument model id of the center character, even when that character uses an alternate
    /// instrument; it keeps its old value if the center slot is empty.
    /// </summary>
    internal int CenterInstrumentModelId;

    internal void Init()
    {
        // Destroy only schedules removal at the end of the frame, so the lists are cleared right
        // after and refilled with five null slots.
        foreach (var item in CharaList)
        {
            UnityEngine.Object.Destroy(item);
        }
        foreach (var item in InstrumentList)
        {
            UnityEngine.Object.Destroy(item);
        }
        CharaList.Clear();
        YoukaiAnimController.Clear();
        CharaAnimatorList.Clear();
        InstrumentList.Clear();
        InstrumentAnimatorList.Clear();

        for (int i = 0; i < (int)CharaNum.Max; ++i)
        {
            CharaList.Add(null);
            CharaAnimatorList.Add(null);
            InstrumentList.Add(null);
            InstrumentAnimatorList.Add(null);
            YoukaiAnimController.Add(null);
        }
        // A fresh array resets all sizes to 0, so slots left empty this time aren't waited on.
        CharaSizeList = new int[(int)CharaNum.Max];

        UserTutorial userTutorial = UserDataManager.Instance.GetUserTutorial();
        if (userTutorial.GetIsExecuted(TutorialID.RythmHome) == false)
        {
            //チュートリアル中はSetYoukai()で妖怪作成しないんで、この２つは終わったことにしておく
            IsCreateCharaEnd = true;
            IsSetCharaEnd = true;
            return;
        }

        IsCreateCharaEnd = false;
        IsSetCharaEnd = false;
        SetYoukai();
        // SetYoukai fills CharaSizeList for every requested slot before SetCharaPos starts polling
        // IsCreateCharaEnd.
        StartCoroutine(SetCharaPos());
    }

    private void SetYoukai()
    {
        UserUnit userUnit = UserDataManager.Instance.GetUserUnit(UserDataManager.Instance.MyCurrentUnitNo);
        int[] userYoukaiIds = userUnit.user_youkai_ids;

        // Slot i of the unit maps to list index i, so the unit may hold at most five ids; a sixth
        // would overflow CharaSizeList.
        for (int i = 0; i < userYoukaiIds.Length; ++i)
        {
            // Ids of 0 or below mark empty unit slots; those slots stay null and keep size 0, so
            // the completion check skips them.
            if (userYoukaiIds[i] <= 0)
            {
                Debug.Log(i + "番目の妖怪なし");
                continue;
            }
            UserYoukai ownerCharacter = UserDataManager.Instance.GetUserYoukai(userYoukaiIds[i]);
            int youkaiId = ownerCharacter.youkai_id;
            MasterData.Youkai youkai = Database<MasterData.Youkai>.Get(youkaiId);
            MasterData.YoukaiModel youkaiModelData = Database<MasterData.YoukaiModel>.Get(youkai.YoukaiModelId());
            MasterData.InstrumentModel instrumentModelData = Database<MasterData.InstrumentModel>.Get(youkai.InstrumentModelId());
            int size = youkaiModelData.Size();
            CharaSizeList[i] = size;
            float scale = youkaiModelData.HomeScale();
            int instrumentIndex = ownerCharacter.instrument;
            // The instrument category comes from the base instrument model, even when
            // instrumentIndex picks a variant model in CreateYoukaiModel.
            CreateYoukaiModel(youkaiId, i, size, scale, userYoukaiIds.Length, instrumentModelData.Category(), youkai.FileKeyword(), instrumentIndex);

            if (i == (int)CharaNum.Chara3)
            {
                CenterInstrumentModelId = youkai.InstrumentModelId();
            }
        }
    }

    //List<GameObject> CharaList, instrumentList と List<Animator> CharaAnimatorList, instrumentAnimatorList のインデックス位置を一緒にするため引数のインデックスをセットしてから登録
    //別のインデックス位置にしたい場合は、引数のインデックスから加工して登録する
    private void CreateYoukaiModel(int youkaiId, int index, int size, float scale, int youkaiCount, int instrumentCategory, string fileKeyword, int instrumentIndex)
    {
        MasterData.Youkai youkai = Database<MasterData.Youkai>.Get(youkaiId);
        int instrumentModelId = youkai.InstrumentModelId();
        // An instrument value of 1, 2 or 3 picks the second, third or fourth instrument model id;
        // 0 or any other value keeps the base id.
        if (instrumentIndex == 3)
        {
            instrumentModelId = youkai.InstrumentModelId4();
        }
        else if (instrumentIndex == 2)
        {
            instrumentModelId = youkai.InstrumentModelId3();
        }
        else if (instrumentIndex == 1)
        {
            instrumentModelId = youkai.InstrumentModelId2();
        }

        // The callback may run later; index, size and scale are captured per call, so each model
        // lands in its own slot.
        CharacterCreateController.SetReq(youkaiId, gameObject, (model, instrument, animator) => {
            HomeYoukaiAnimController homeYoukaiYoukaiAnimController = model.AddComponent<HomeYoukaiAnimController>();
            YoukaiAnimController[index] = homeYoukaiYoukaiAnimController;

            //作ったオブジェクトの位置を場所編成で設定
            model.transform.localPosition = YoukaiSmallSizeTransFormList[index].transform.localPosition;
            model.transform.localScale = new Vector3(scale, scale, scale);

            switch (size)
            {
                case 1:
                    model.transform.localRotation = YoukaiSmallSizeTransFormList[index].transform.localRotation;
                    break;
                case 2:
                    model.transform.localRotation = YoukaiMediumSizeTransFormList[index].transform.localRotation;
                    break;
                case 3:
                    model.transform.localRotation = YoukaiLargeSizeTransFormList[index].transform.localRotation;
                    break;
                //★4に対応
                case 4:
                    // Size 4 uses the large rotation and is stored as 3, so SetCharaPos lays it
                    // out like a size-3 character; any other size keeps the model's own rotation.
                    CharaSizeList[index] = 3;
                    model.transform.localRotation = YoukaiLargeSizeTransFormList[index].transform.localRotation;
                    break;
                default:
                    break;
            }

            //GetComponent等で妖怪の外部からの操作に必要な変数を格納
            homeYoukaiYoukaiAnimController.Init(index, instrumentCategory, instrument, fileKeyword);
            CharaList [index] = model;
            CharaAnimatorList[index] = model.GetComponent<Animator>();
            InstrumentList [index] = instrument;
            InstrumentAnimatorList[index] = animator;

            // Marks creation done only once every requested slot has a model, since callbacks may
            // arrive in any order.
            IsCreateCharaEnd = true;
            for (int i = 0; i < CharaList.Count; ++i)
            {
                if (CharaList[i] == null && CharaSizeList[i] != 0)
                {
                    IsCreateCharaEnd = false;
                    break;
                }
            }
        }, true, false, false, instrumentModelId, true);
    }

    //タップ判定用コライダーを配置
    private void CreateCollider(GameObject model, float halfHeight, float radius, float scale)
    {
        CapsuleCollider capsuleCollider = model.AddComponent<CapsuleCollider>();
        capsuleCollider.radius = radius;
        // With the center at halfHeight and the height twice that, the capsule runs from the
        // model's origin up to 2 × halfHeight; for example, halfHeight 1.2 covers 0 to 2.4.
        capsuleCollider.height = halfHeight * 2;
        capsuleCollider.center = new Vector3(0, halfHeight, 0);
    }

    private IEnumerator SetCharaPos()
    {
        // Polls once per frame until every requested slot has its model; if the unit has no
        // characters, no callback runs and this keeps waiting.
        while (!IsCreateCharaEnd)
        {
            yield return 0;
        }

        //妖怪の位置の手動調整
        switch (CharaSizeList[(int)CharaNum.Chara3])
        {
            // A size-3 center moves to its large position and shifts all four others outward and
            // back; for example, a left neighbour at (-2, 0, 0) ends at (-2.55, 0, 0.85).
            case 3:
                CharaList[(int)CharaNum.Chara3].transform.localPosition = YoukaiLargeSizeTransFormList[(int)CharaNum.Chara3].localPosition;
                if (CharaList[(int)CharaNum.Chara2] != null) CharaList[(int)CharaNum.Chara2].transform.localPosition += new Vector3(-CenterYoukaiPosXAdj, 0, CenterYoukaiPosZAdj);
                if (CharaList[(int)CharaNum.Chara1] != null) CharaList[(int)CharaNum.Chara1].transform.localPosition += new Vector3(-CenterYoukaiPosXAdj, 0, CenterYoukaiPosZAdj);
                if (CharaList[(int)CharaNum.Chara4] != null) CharaList[(int)CharaNum.Chara4].transform.localPosition += new Vector3(CenterYoukaiPosXAdj, 0, CenterYoukaiPosZAdj);
                if (CharaList[(int)CharaNum.Chara5] != null) CharaList[(int)CharaNum.Chara5].transform.localPosition += new Vector3(CenterYoukaiPosXAdj, 0, CenterYoukaiPosZAdj);
                break;
            default:
                break;
        }
        switch (CharaSizeList[(int)CharaNum.Chara2])
        {
            case 3:
                if (CharaList[(int)CharaNum.Chara1] == null)
                {
                    break;
                }
                // With a size-3 Chara2, Chara1 moves a further 0.6 left but no further than its
                // large-size x. For example, it goes from -2.55 to -3.15; if that slot's large x
                // is -3.0, it snaps to x -3.0 with y 0 and the large z.
                CharaList[(int)CharaNum.Chara1].transform.localPosition += new Vector3(-BothSidesYoukaiPosXAdj, 0, 0);
                if (CharaList[(int)CharaNum.Chara1].transform.localPosition.x < YoukaiLargeSizeTransFormList[(int)CharaNum.Chara1].localPosition.x)
                {
                    CharaList[(int)CharaNum.Chara1].transform.localPosition = new Vector3(YoukaiLargeSizeTransFormList[(int)CharaNum.Chara1].localPosition.x, 0, YoukaiLargeSizeTransFormList[(int)CharaNum.Chara1].localPosition.z);
                }
                break;
            default:
                break;
        }
        switch (CharaSizeList[(int)CharaNum.Chara4])
        {
            case 3:
                if (CharaList[(int)CharaNum.Chara5] == null)
                {
                    break;
                }
                // Mirror image for the right side: a size-3 Chara4 pushes Chara5 right, capped at
                // its large-size x.
                CharaList[(int)CharaNum.Chara5].transform.localPosition += new Vector3(BothSidesYoukaiPosXAdj, 0, 0);
                if (CharaList[(int)CharaNum.Chara5].transform.localPosition.x > YoukaiLargeSizeTransFormList[(int)CharaNum.Chara5].localPosition.x)
                {
                    CharaList[(int)CharaNum.Chara5].transform.localPosition = new Vector3(YoukaiLargeSizeTransFormList[(int)CharaNum.Chara5].localPosition.x, 0, YoukaiLargeSizeTransFormList[(int)CharaNum.Chara5].localPosition.z);
                }
                break;
            default:
                break;
        }
        switch (CharaSizeList[(int)CharaNum.Chara3])
        {
            // A size-2 center uses the medium position with the same neighbour shifts; because a
            // slot has one size, only one of the two center branches runs.
            case 2:
                CharaList[(int)CharaNum.Chara3].transform.localPosition = YoukaiMediumSizeTransFormList[(int)CharaNum.Chara3].localPosition;
                if (CharaList[(int)CharaNum.Chara2] != null) CharaList[(int)CharaNum.Chara2].transform.localPosition += new Vector3(-CenterYoukaiPosXAdj, 0, CenterYoukaiPosZAdj);
                if (CharaList[(int)CharaNum.Chara1] != null) CharaList[(int)CharaNum.Chara1].transform.localPosition += new Vector3(-CenterYoukaiPosXAdj, 0, CenterYoukaiPosZAdj);
                if (CharaList[(int)CharaNum.Chara4] != null) CharaList[(int)CharaNum.Chara4].transform.localPosition += new Vector3(CenterYoukaiPosXAdj, 0, CenterYoukaiPosZAdj);
                if (CharaList[(int)CharaNum.Chara5] != null) CharaList[(int)CharaNum.Chara5].transform.localPosition += new Vector3(CenterYoukaiPosXAdj, 0, CenterYoukaiPosZAdj);
                break;
            default:
                break;
        }

        //他に調整が必要な要素のあるトランスフォームの場所が変わるのを待つ
        yield return 0;

        //楽器のパラメーターを格納
        SetInstrumentParameter();

        //楽器の初期ポーズにしてからスタート
        yield return 0;
        // The "Reset" trigger goes to instruments first, then characters, one frame after their
        // transforms were aligned.
        foreach (var animator in InstrumentAnimatorList)
        {
            if (animator != null)
            {
                animator.SetTrigger("Reset");
            }
        }
        foreach (var animator in CharaAnimatorList)
        {
            if (animator != null)
            {
                animator.SetTrigger("Reset");
            }
        }

        //全てのオブジェクのトランスフォームの場所が変わるのを待つ
        yield return 0;

        //タップ判定用コライダーを配置
        foreach (var item in CharaList)
        {
            // Empty slots are skipped; assumes each model has a c_c1 node; otherwise this
            // throws.
            if (item == null)
            {
                continue;
            }
            // The radius 1/scale/2 keeps radius × scale at 0.5, because the collider scales with
            // the model: scale 1 gives 0.5 and scale 0.5 gives 1.0.
            float youkaiScale = item.transform.localScale.x;
            GameObject c1Model = FindDeep(item, "c_c1", false);//c_c1は妖怪モデルが必ず持っているオブジェクト
            float c1Height = c1Model.transform.localPosition.y - item.transform.localPosition.y;//c_c1はモデルの原点位置にあるので、ここでのc_c1の高さは妖怪の高さと等しい
            float radius = 1f / youkaiScale / 2f;//半径はscaleが1.0のとき1になってしまうため/2する(大きさが半分なのでscaleも半分になるため調整)
            CreateCollider(item, c1Height, radius, youkaiScale);
        }

        // Set only after the colliders exist, so code reading this flag can rely on the tap
        // targets being present.
        IsSetCharaEnd = true;
    }

    private void SetInstrumentParameter()
    {
        // Runs after the layout shifts, so instruments with an Animator copy the character's final
        // local position, rotation and scale; instruments without one are reset to identity local
        // values.
        for (int i = 0; i < InstrumentList.Count; ++i)
        {
            //生成時に楽器を非アクティブにして１フレーム後にアクティブにする
            if (InstrumentList[i] != null)
            {
                // Deactivating and reactivating back to back makes Unity call OnDisable, then
                // OnEnable, on the instrument's components.
                InstrumentList[i].SetActive(false);
                InstrumentList[i].SetActive(true);
            }

            //タップ時に楽器が動くので、本来の位置に妖怪の位置と同じにしておく
            if (InstrumentList[i] != null && InstrumentAnimatorList[i] != null)
            {
                InstrumentList[i].transform.localScale = CharaList[i].transform.localScale;
                InstrumentList[i].transform.localPosition = CharaList[i].transform.localPosition;
                InstrumentList[i].transform.localEulerAngles = CharaList[i].transform.localEulerAngles;

            }
            else if (InstrumentList[i] != null)
            {
                InstrumentList[i].transform.localPosition = Vector3.zero;
                InstrumentList[i].transform.localEulerAngles = Vector3.zero;
                InstrumentList[i].transform.localScale = Vector3.one;
            }
        }
    }

    // 指定オブジェクトを持つGameObjectを返します
    private GameObject FindDeep(GameObject self, string name, bool includeInactive = false)
    {
        // GetComponentsInChildren includes self and returns the hierarchy in order, so the first
        // matching name wins and null means no match.
        Transform[] transforms = self.GetComponentsInChildren<Transform>(includeInactive);
        foreach (var t in transforms)
        {
            if (t.name == name)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    internal void PlayActionForCenterChara(string triggerName)
    {
        // Assumes Init has filled the component list; entries are stored by slot, so the third
        // entry is the center character.
        if(YoukaiAnimController[(int)CharaNum.Chara3] != null)
        {
            // Both animators need a trigger with this name; either one may be missing and is then
            // skipped.
            if (YoukaiAnimController[(int)CharaNum.Chara3].AnimController != null)
            {
                YoukaiAnimController[(int)CharaNum.Chara3].AnimController.SetTrigger(triggerName);
            }
            if (YoukaiAnimController[(int)CharaNum.Chara3].AnimControllerInstrument != null)
            {
                YoukaiAnimController[(int)CharaNum.Chara3].AnimControllerInstrument.SetTrigger(triggerName);
            }
        }
    }
}
