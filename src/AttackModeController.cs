/*
 * Keeps one artist character's panel position on the battle grid and turns status commands into
 * panel steps, move and attack requests for its CharacterActionController, appeal zone triggers
 * and aura states. The enable flags treat x of ±MaxHorizontalMoveCnt as the side edges and y of 0
 * and MaxVerticalMoveCnt as bottom and top; the top row is the appeal zone. ActionController must
 * be assigned first. SetArtistCollision should precede Init so the collider receives its index and
 * effect data, and SetAppealZoneAnimator should precede any trigger. Hits return through
 * OnHitEvent, which may call SetStatus(Damaged).
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AttackModeController : MonoBehaviour
{
    /// <summary>
    /// Board slot index. Init sets it, each swap shifts it by one, and the tutorial derives it from
    /// x. It is passed to SetBossAttackHitBoard.
    /// </summary>
    private int CurrentPositionIndex = 0;
    private List<GameObject> AudienceYoukaiList;
    private List<AudienceYoukaiOne> AudienceYoukaiOneList = new List<AudienceYoukaiOne>();
    private AudienceBossBase AudienceBoss;
    private Animator AppealZoneAnimator;
    private Vector2 CurrentPanelPos = new Vector2(0f, 0f);
    /// <summary>
    /// -Vector2.one means no swap target. Swap statuses do nothing but log while it holds that
    /// value, and each completed swap resets it.
    /// </summary>
    private Vector2 SwapTargetPanelPos = -Vector2.one;
    private ArtistYoukaiCollision YoukaiCollision;
    /// <summary>
    /// Indexed by MoveDirection. SetIsEnableMoveDirection rebuilds it after each position change,
    /// and the down step and the damage handling read it.
    /// </summary>
    private bool[] IsEnableMoveDirections = new bool[4] { false, false, false, false };
    private bool IsAppealZone = false;
    /// <summary>
    /// Chooses Full over On for the aura and the appeal zone trigger.
    /// </summary>
    private bool IsWazaFireable = false;

    // 0: off , 1:on , 2:full . 元々パソコンの中に入っていたb_e_battle_wazazone_attack_ev.fbx、b_e_battle_wazazone_attack_full_evのアニメーター外したやつ
    private string[] AppealZoneTriggerNames = new string[3] { "appeal_off", "appeal_on", "appeal_full_on" };

    internal CharacterActionController ActionController;

    //必殺ウインド開始時に前回の位置を保存しておく。
    private Vector2 PrevAlertPanelPos = new Vector2(0f, 0f);
    /// <summary>
    /// Paired with PrevAlertPanelPos. SavePrevAlertPanelPos saves both and SetPrevAlertPanelPos
    /// restores them around the alert phase.
    /// </summary>
    private bool PrevAlertIsAppealZone = false;

    /// <summary>
    /// Filled from master data in Init and used only in swap log messages.
    /// </summary>
    private string DebugName = string.Empty;

    internal bool IsLongButton = false; //画面のコリジョンチルト判定での移動に使ってるだけ
    internal bool IsSameButton = false; //同じキャラを連打してる瞬間だけ、質問を連続でする為


    /// <summary>
    /// Picks the start panel from the normal or boss table by index and collects the audience
    /// components. It then loads master data for the user's character into ActionController. In
    /// normal fights each object's AudienceYoukaiOne is added in list order, so index j matches
    /// AudienceYoukaiList. In boss fights the last object's AudienceBossBase is kept. An unknown
    /// user id only logs a warning and skips the master data setup.
    /// </summary>
    internal void Init(int index, GameObject[] audienceYoukais, int userYoukaiId, bool isBoss = false)
    {
        if(isBoss == false)
        {
            CurrentPanelPos = AttackModeDefine.ArtistYoukaiInitPanelValues[index];
        }
        else
        {
            CurrentPanelPos = AttackModeDefine.ArtistYoukaiBossInitPanelValues[index];
        }

        CurrentPositionIndex = index;

        if(YoukaiCollision != null)
        {
            YoukaiCollision.SetarrayYoukaiIndex(index);
        }
        

        // 観客リストをセット
        AudienceYoukaiList = audienceYoukais.ToList();
        for (int i = 0; i < AudienceYoukaiList.Count; i++)
        {
            if (isBoss == false)
            {
                AudienceYoukaiOneList.Add(AudienceYoukaiList[i].GetComponent<AudienceYoukaiOne>());
            }
            else
            {
                AudienceBoss = AudienceYoukaiList[i].GetComponent<AudienceBossBase>();
            }
        }

        // 移動可能な方向を更新
        UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(userYoukaiId);
        if(userYoukai != null)
        {
            MasterData.Youkai masterYoukai = Database<MasterData.Youkai>.Get(userYoukai.youkai_id);
            DebugName = masterYoukai.Name();
            MasterData.YoukaiModel masterYoukaiModel = Database<MasterData.YoukaiModel>.Get(masterYoukai.YoukaiModelId());
            MasterData.InstrumentModel masterInstrumentModel = Database<MasterData.InstrumentModel>.Get(masterYoukai.InstrumentModelId());

            ActionController.InstrumentModelCategory = (InstrumentCategory)masterInstrumentModel.Category();
            ActionController.Attribute = (YoukaiAttribute)masterYoukai.YoukaiAttribute();
            ActionController.ArrayYoukaiIndex = index;
            ActionController.SetYoukaiSize(masterYoukaiModel.Size());
            ActionController.SetAdditionEffectFixValue(masterYoukaiModel.AdditionEffectPosY(), masterYoukaiModel.AdditionEffectScale());

            if (YoukaiCollision != null)
            {
                // Hands the collider a delegate to GetCurrentPanelPos, so it can read this
                // character's live panel position later.
                YoukaiCollision.SetAdditionEffecFixtInfo(masterYoukaiModel.AdditionEffectScale(), GetCurrentPanelPos);
            }
        }
        else
        {
            Debug.LogWarning("InvalidCastException userYoukaiId = " + userYoukaiId);
        }

        SetIsEnableMoveDirection();
    }

    /// <summary>
    /// Each status combines a panel step, a queued move and sometimes an attack on an audience
    /// member. The panel step comes first, so the attack target is chosen around the new position.
    /// </summary>
    internal void SetStatus(AttackModeDefine.CharacterStatus status, AttackModeDefine.SwapDirection direction = AttackModeDefine.SwapDirection.Max)
    {
        switch (status)
        {
            case AttackModeDefine.CharacterStatus.None:
                break;

            case AttackModeDefine.CharacterStatus.Forward:
                MovePanelPosition(status);
                MoveChara();
                // The collider is used here without a null check, so SetArtistCollision must have
                // run.
                YoukaiCollision.IsEnableGetItem = true;
                break;

            case AttackModeDefine.CharacterStatus.ForwardAttack:
                MovePanelPosition(status);
                MoveChara(false, true);
                AttackChara();
                break;

            case AttackModeDefine.CharacterStatus.BackAttack:
                MovePanelPosition(status);
                MoveChara(false, true);
                AttackChara();

                // Dropping out of the top row by BackAttack turns the appeal zone effect off.
                if (IsAppealZone)
                {
                    AppealZoneAnimator.SetTrigger(AppealZoneTriggerNames[(int)AttackModeDefine.AppealZoneStatus.Off]);
                }

                IsAppealZone = false;
                break;

            case AttackModeDefine.CharacterStatus.StayAttack:
                MoveChara(false, true);
                AttackChara();
                break;

            case AttackModeDefine.CharacterStatus.Damaged:
                MovePanelPosition(status);
                MoveChara(false, false, true);

                if (IsAppealZone)
                {
                    ActionController.ChangeAuraAnimatorState(AttackModeDefine.AppealZoneStatus.Off);
                    if (status != AttackModeDefine.CharacterStatus.InAppealZoneBack)
                    {
                        AppealZoneAnimator.SetTrigger(AppealZoneTriggerNames[(int)AttackModeDefine.AppealZoneStatus.Off]);
                    }
                    IsAppealZone = false;
                }

                break;

            case AttackModeDefine.CharacterStatus.SwapAttack:
            case AttackModeDefine.CharacterStatus.SwapMove:
                // A swap needs a target from SetTargetPanelPosition that differs from the current
                // panel.
                if (CurrentPanelPos == SwapTargetPanelPos || SwapTargetPanelPos == -Vector2.one)
                {
                    Debug.Log(DebugName + "の入れ替え対象が選択されていません　座標値：" + CurrentPanelPos + direction);
                }
                else
                {
                    // A move to a smaller x decrements the slot index, and anything else
                    // increments it. At an edge the swap is abandoned by break, and the target
                    // stays set.
                    if (CurrentPanelPos.x > SwapTargetPanelPos.x) // 左に
                    {
                        if (CurrentPanelPos.x > -AttackModeDefine.MaxHorizontalMoveCnt)
                        {
                            CurrentPositionIndex--;
                        }
                        else
                        {
                            Debug.Log(DebugName + "が右端の時に右のキャラとのスワップが実行されました。　座標値：" + CurrentPanelPos + direction);
                            break;
                        }
                    }
                    else if (CurrentPanelPos.x < AttackModeDefine.MaxHorizontalMoveCnt) // 右に
                    {
                        CurrentPositionIndex++;
                    }
                    else
                    {
                        Debug.Log(DebugName + "が左端の時に左のキャラとのスワップが実行されました。　座標値：" + CurrentPanelPos + direction);
                        break;
                    }

                    // スワップターゲット位置を一時記憶
                    float distance = SwapTargetPanelPos.y - CurrentPanelPos.y;
                    // The row difference goes to MoveChara, with 1 in place of 0 for a same-row
                    // swap. Example: (0,1) to (1,2) passes 1, (1,0) to (0,0) passes 1, and (0,2)
                    // to (1,0) passes -2.
                    distance = (distance == 0) ? 1 : distance;

                    // ターゲット位置に現在位置を更新
                    CurrentPanelPos = SwapTargetPanelPos;

                    // アピールゾーンなら必殺ウィンドマークを出す
                    IsAppealZone = (CurrentPanelPos.y == AttackModeDefine.MaxVerticalMoveCnt) ? true : false;

                    // The aura follows the destination row: On or Full in the top row depending on
                    // IsWazaFireable, Off elsewhere. The zone animator gets no trigger here.
                    if (CurrentPanelPos.y == AttackModeDefine.MaxVerticalMoveCnt)
                    {
                        IsAppealZone = true;

                        if (IsWazaFireable)
                        {
                            ActionController.ChangeAuraAnimatorState(AttackModeDefine.AppealZoneStatus.Full);
                        }
                        else
                        {
                            ActionController.ChangeAuraAnimatorState(AttackModeDefine.AppealZoneStatus.On);
                        }
                    }
                    else
                    {
                        IsAppealZone = false;
                        ActionController.ChangeAuraAnimatorState(AttackModeDefine.AppealZoneStatus.Off);
                    }

                    // 移動可能な方向を更新
                    MovePanelPosition(status);

                    // スワップキャラの移動
                    if (status == AttackModeDefine.CharacterStatus.SwapAttack)
                    {
                        // Swap statuses have no case in MovePanelPosition, so the call above only
                        // refreshed the flags. SwapAttack then moves with the attack flag and
                        // attacks, while SwapMove only moves.
                        MoveChara(true, true, false, distance);

                        // スワップアタック
                        AttackChara();
                    }
                    else
                    {
                        MoveChara(true, false, false, distance);
                    }

                    // Clears the target, so the next swap needs a fresh SetTargetPanelPosition.
                    SwapTargetPanelPos = -Vector2.one;
                }
                break;

            case AttackModeDefine.CharacterStatus.InAppealZone:
                MovePanelPosition(status);
                MoveChara(false, true);

                AttackChara(); // 必殺用のアタックでマップ全域にいるお客に対してアタックする

                // The zone trigger and the aura both choose Full when the special move is ready,
                // otherwise On.
                if (IsWazaFireable == false)
                {
                    AppealZoneAnimator.SetTrigger(AppealZoneTriggerNames[(int)AttackModeDefine.AppealZoneStatus.On]);
                    ActionController.ChangeAuraAnimatorState(AttackModeDefine.AppealZoneStatus.On);
                }
                else
                {
                    AppealZoneAnimator.SetTrigger(AppealZoneTriggerNames[(int)AttackModeDefine.AppealZoneStatus.Full]);
                    ActionController.ChangeAuraAnimatorState(AttackModeDefine.AppealZoneStatus.Full);
                }

                IsAppealZone = true;
                break;

            case AttackModeDefine.CharacterStatus.Back:
            case AttackModeDefine.CharacterStatus.InAppealZoneBack:
                MovePanelPosition(status);
                MoveChara();

                // Leaving the zone turns the aura off. InAppealZoneBack skips the zone animator
                // trigger.
                if (IsAppealZone)
                {
                    ActionController.ChangeAuraAnimatorState(AttackModeDefine.AppealZoneStatus.Off);
                    if (status != AttackModeDefine.CharacterStatus.InAppealZoneBack)
                    {
                        AppealZoneAnimator.SetTrigger(AppealZoneTriggerNames[(int)AttackModeDefine.AppealZoneStatus.Off]);
                    }
                }

                IsAppealZone = false;

                // Unlike Forward, this case allows a missing collider.
                if(YoukaiCollision != null)
                {
                    YoukaiCollision.IsEnableGetItem = true;
                }

                break;
        }
    }

    /// <summary>
    /// Sends the world position of the current panel with the swap, attack and damage flags and the
    /// row distance. Callers update CurrentPanelPos first.
    /// </summary>
    private void MoveChara(bool isSwap = false, bool isAttack = false, bool isDamage = false, float panelPosYDistance = 0f)
    {
        ActionController.AddMoveStatus(GetMoveTargetPos(), isSwap, isAttack, isDamage, panelPosYDistance);
    }

    /// <summary>
    /// Targets the object chosen by GetTargetAudienceYoukaiNumber, which falls back to index 0, so
    /// the audience list must not be empty.
    /// </summary>
    private void AttackChara()
    {
        ActionController.AddAttackStatus(AudienceYoukaiList[GetTargetAudienceYoukaiNumber()]);
    }

    /// <summary>
    /// Left and right stay allowed until x reaches the horizontal limit on that side, up until y
    /// reaches the top row, and down while y is above 0. Example with both maxima at 2: panel (2,0)
    /// allows only left and up.
    /// </summary>
    private void SetIsEnableMoveDirection()
    {
        IsEnableMoveDirections[(int)AttackModeDefine.MoveDirection.Left] = (CurrentPanelPos.x > -AttackModeDefine.MaxHorizontalMoveCnt) ? true : false;     // 左
        IsEnableMoveDirections[(int)AttackModeDefine.MoveDirection.Up] = (CurrentPanelPos.y < AttackModeDefine.MaxVerticalMoveCnt) ? true : false;           // 上
        IsEnableMoveDirections[(int)AttackModeDefine.MoveDirection.Right] = (CurrentPanelPos.x < AttackModeDefine.MaxHorizontalMoveCnt) ? true : false;      // 右
        IsEnableMoveDirections[(int)AttackModeDefine.MoveDirection.Down] = (CurrentPanelPos.y > 0) ? true : false;                                         // 下
    }

    /// <summary>
    /// 状態に応じてキャラのパネル位置を更新
    /// </summary>
    /// <param name="status"></param>
    private void MovePanelPosition(AttackModeDefine.CharacterStatus status)
    {
        // Forward may step into the top row, ForwardAttack stops one row below it, and
        // InAppealZone steps up only from the row just below. The four backward statuses step down
        // while the Down flag allows, which needs the flags to match the position. The flags are
        // refreshed for every status.
        switch (status)
        {
            case AttackModeDefine.CharacterStatus.Forward:
                if (CurrentPanelPos.y < AttackModeDefine.MaxVerticalMoveCnt)
                {
                    CurrentPanelPos += AttackModeDefine.MoveDirectionValues[(int)AttackModeDefine.MoveDirection.Up];
                }
                break;

            case AttackModeDefine.CharacterStatus.ForwardAttack:
                if (CurrentPanelPos.y < AttackModeDefine.MaxVerticalMoveCnt - 1)
                {
                    CurrentPanelPos += AttackModeDefine.MoveDirectionValues[(int)AttackModeDefine.MoveDirection.Up];
                }
                break;

            case AttackModeDefine.CharacterStatus.InAppealZone:
                if (CurrentPanelPos.y == AttackModeDefine.MaxVerticalMoveCnt - 1)
                {
                    CurrentPanelPos += AttackModeDefine.MoveDirectionValues[(int)AttackModeDefine.MoveDirection.Up];
                }
                break;

            case AttackModeDefine.CharacterStatus.BackAttack:
            case AttackModeDefine.CharacterStatus.Damaged:
            case AttackModeDefine.CharacterStatus.Back:
            case AttackModeDefine.CharacterStatus.InAppealZoneBack:
                if (IsEnableMoveDirections[(int)AttackModeDefine.MoveDirection.Down])
                {
                    CurrentPanelPos += AttackModeDefine.MoveDirectionValues[(int)AttackModeDefine.MoveDirection.Down];
                }
                break;
        }

        SetIsEnableMoveDirection();
    }

    /// <summary>
    /// Result is ReferencePos plus x times HorizontalMoveValue on x, minus y times
    /// VerticalMoveValue on z. Example: panel (1,2) gives ReferencePos + (H, 0, -2V).
    /// </summary>
    internal Vector3 GetMoveTargetPos()
    {
        Vector3 position = AttackModeDefine.ReferencePos;

        position.x += CurrentPanelPos.x * AttackModeDefine.HorizontalMoveValue;
        position.z += CurrentPanelPos.y * -AttackModeDefine.VerticalMoveValue;

        return position;
    }

    /// <summary>
    /// Returns the live array, so callers see later updates, and writes by a caller change this
    /// controller's state.
    /// </summary>
    internal bool[] GetIsEnableMoveDirections()
    {
        return IsEnableMoveDirections;
    }

    internal int GetPositionIndex()
    {
        return CurrentPositionIndex;
    }

    internal Vector2 GetCurrentPanelPos()
    {
        return CurrentPanelPos;
    }

    /// <summary>
    /// Replaces only the GameObject list. AudienceYoukaiOneList keeps its Init order and is indexed
    /// by the same position, so the new list must keep that order and length.
    /// </summary>
    internal void SetAudienceYoukaiList(List<GameObject> objList)
    {
        AudienceYoukaiList = objList;
    }

    /// <summary>
    /// Searches bands that widen around the character's post-move x. The first band holding any
    /// audience member that is not down wins. Inside that band, the member nearest the character's
    /// current position is chosen, with ties going to the earlier list index. Returns 0 when
    /// nothing is found.
    /// </summary>
    internal int GetTargetAudienceYoukaiNumber()
    {
        List<int> numberList = new List<int>();
        List<Vector3> posList = new List<Vector3>();
        float moveTargetPosX = GetMoveTargetPos().x; // 敵キャラは移動した後にアタックが実行される

        // 観客のすぐ近くに敵キャラが到着したの情報を見て
        for (int i = 0; i < AttackModeDefine.ArtistYoukaiInitPanelValues.Length; i++)
        {
            for (int j = 0; j < AudienceYoukaiList.Count; j++)
            {
                float audiencePosX = AudienceYoukaiList[j].transform.localPosition.x;
                // Example: for i = 1 the band spans moveTargetPosX ± (TargetPosXThreshold +
                // HorizontalMoveValue). The number of bands equals the number of normal start
                // panels.
                float audiencePosLeft = moveTargetPosX - (AttackModeDefine.TargetPosXThreshold + AttackModeDefine.HorizontalMoveValue * i);
                float audiencePosRight = moveTargetPosX + (AttackModeDefine.TargetPosXThreshold + AttackModeDefine.HorizontalMoveValue * i);

                if (AttackModeDefine.IsInclusive(audiencePosX, audiencePosLeft, audiencePosRight))
                {
                    // A non-empty AudienceYoukaiOneList marks a normal fight. Otherwise the single
                    // boss component decides whether every object in the band is down.
                    if (AudienceYoukaiOneList.Count > 0)
                    {
                        if (AudienceYoukaiOneList[j].GetIsDown() == false)
                        {
                            posList.Add(AudienceYoukaiList[j].transform.localPosition);
                            numberList.Add(j);
                        }
                    }
                    else
                    {
                        if (AudienceBoss.GetIsDown() == false)
                        {
                            posList.Add(AudienceYoukaiList[j].transform.localPosition);
                            numberList.Add(j);
                        }
                    }
                }
            }

            if (posList.Count != 0)
            {
                break;
            }
        }

        if (posList.Count != 0)
        {
            float[] distances = new float[posList.Count];

            for (int i = 0; i < posList.Count; i++)
            {
                // Distance is measured from the current character position, not from the move
                // target used for the band.
                distances[i] = Vector3.Distance(ActionController.GetCurrentYoukaiPosition(), posList[i]);
            }

            float minDistance = distances.Min();
            return numberList[System.Array.IndexOf(distances, minDistance)];
        }
        else
        {
            return 0; // 何のモーションもしない
        }
    }

    internal bool GetIsAppealZone()
    {
        return IsAppealZone;
    }

    internal InstrumentCategory GetInstrumentModelCategory()
    {
        return ActionController.InstrumentModelCategory;
    }

    internal void SetTargetPanelPosition(Vector2 targetPos)
    {
        SwapTargetPanelPos = targetPos;
    }

    internal bool GetIsFlickUp()
    {
        return CurrentPanelPos.y == AttackModeDefine.MaxVerticalMoveCnt - 1;
    }

    internal bool GetIsFlickUpNormal()
    {
        return CurrentPanelPos.y == 0;
    }


    internal void SetYoukaiPosFromMoveTargetPos()
    {
        ActionController.SetYoukaiPosition(GetMoveTargetPos());
    }

    /// <summary>
    /// キャラクターに付随しているコリジョンの作成
    /// </summary>
    internal void SetArtistCollision(ArtistYoukaiCollision col)
    {
        //親のスケールで作られたのでそれに応じて初期化する
        GameObject instObj = (GameObject)Instantiate(col.gameObject, ActionController.gameObject.transform);
        instObj.transform.localPosition = Vector3.zero;
        instObj.transform.localEulerAngles = Vector3.zero;
        Vector3 ps = instObj.transform.lossyScale;
        Vector3 ts = instObj.transform.localScale;
        // Dividing local scale by world scale cancels the parent's scale, leaving a world scale of
        // 1 on each axis. Example: a prefab local scale of 1 under a parent scale of 2 gives a
        // world scale of 2, so the local scale becomes 0.5.
        instObj.transform.localScale = new Vector3(ts.x / ps.x, ts.y / ps.y, ts.z / ps.z);

        YoukaiCollision = instObj.GetComponent<ArtistYoukaiCollision>();
        YoukaiCollision.gameObject.SetActive(true);

        // Hits from the collider come back to OnHitEvent, and the character object supplies the
        // tag and the escape position.
        YoukaiCollision.Init(OnHitEvent, ActionController.gameObject);
    }

    /// <summary>
    /// コリジョンに何かが当たった時に呼ばれる。被ダメ判定、アイテム回収
    /// </summary>
    private void OnHitEvent(MusicGameBase.ScoreResult score, AttackModeDefine.CharacterMoveDirection direction, int arrayAudienceIndex, bool isBoss, bool isObject, int alertAreaValue)
    {
        //通知で渡されたものはコリジョン通った時のenumの値である。足元のパネル情報が入ることはない

        if (isBoss == false)
        {
            // A non-Bad normal hit only makes the character dodge, to the right when x < 0 and to
            // the left otherwise. The incoming direction is replaced.
            if (score != MusicGameBase.ScoreResult.Bad)
            {
                direction = (CurrentPanelPos.x < 0) ? AttackModeDefine.CharacterMoveDirection.Right : AttackModeDefine.CharacterMoveDirection.Left;
                ActionController.SetEscape(direction);
            }
            else
            {
                // Read before SetStatus(Damaged), which steps down and rebuilds the flags, so true
                // means the character was above the bottom row.
                bool isUpEscape = IsEnableMoveDirections[(int)AttackModeDefine.MoveDirection.Down];

                SetStatus(AttackModeDefine.CharacterStatus.Damaged);
                ActionController.HitAudienceAttack(isUpEscape);
                AttackModeDefine.CallScoreResultBad(ActionController.ArrayYoukaiIndex, arrayAudienceIndex, isObject);
            }
        }
        else
        {
            // コリジョンにぶつかったのに、パネルはセーフで被弾エフェクトが出たりするのが嫌ならifの中の2行をifの外に出すだけでいい
            if (alertAreaValue != (int)AttackModeDefine.PanelStatus.Safe)
            {
                // A non-Safe boss hit counts a Bad, records the hit on the board at this slot and
                // blocks item pickup. A Safe hit only records the board.
                ActionController.HitAudienceAttack(false);
                AttackModeDefine.CallScoreResultBad(ActionController.ArrayYoukaiIndex, arrayAudienceIndex, isObject);
                ActionController.SetBossAttackHitBoard(CurrentPositionIndex, alertAreaValue);
                YoukaiCollision.IsEnableGetItem = false;
            }
            else
            {
                ActionController.SetBossAttackHitBoard(CurrentPositionIndex, alertAreaValue);
            }

            // ボス盤面情報に応じて処理
            switch ((AttackModeDefine.PanelStatus)alertAreaValue)
            {
                // Pink and Red add a damage sound, and Safe dodges like a non-Bad normal hit. The
                // Middle value sent by object hits plays no sound here.
                case AttackModeDefine.PanelStatus.Safe:
                    direction = (CurrentPanelPos.x < 0) ? AttackModeDefine.CharacterMoveDirection.Right : AttackModeDefine.CharacterMoveDirection.Left;
                    ActionController.SetEscape(direction);
                    break;

                case AttackModeDefine.PanelStatus.Pink:
                    Singleton<SoundManager>.Instance.PlaySe(SoundDefine.AlertDamageMiddle);
                    break;

                case AttackModeDefine.PanelStatus.Red:
                    Singleton<SoundManager>.Instance.PlaySe(SoundDefine.AlertDamageLarge);
                    break;
            }
        }
    }

    internal void SetAppealZoneAnimator(Animator anim)
    {
        AppealZoneAnimator = anim;
    }

    internal void SetActiveAppealZone(bool isActive)
    {
        AppealZoneAnimator.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Reapplies the On or Full aura only while in the appeal zone; outside it nothing changes.
    /// </summary>
    internal void ChangeAuraAnimatorState(bool isEffectOn)
    {
        if (IsAppealZone)
        {
            if (IsWazaFireable == false)
            {
                ActionController.ChangeAuraAnimatorState(AttackModeDefine.AppealZoneStatus.On);
            }
            else
            {
                ActionController.ChangeAuraAnimatorState(AttackModeDefine.AppealZoneStatus.Full);
            }
        }
    }

    /// <summary>
    /// Fires the trigger and the aura only on a change while in the zone: false to true gives Full,
    /// true to false gives On. Outside the zone only the flag is stored, and later zone entries
    /// read it.
    /// </summary>
    internal void SetIsWazaFireable(bool isWazaFireable)
    {
        if (IsAppealZone && IsWazaFireable == false && isWazaFireable)
        {
            AppealZoneAnimator.SetTrigger(AppealZoneTriggerNames[(int)AttackModeDefine.AppealZoneStatus.Full]);
            ActionController.ChangeAuraAnimatorState(AttackModeDefine.AppealZoneStatus.Full);
        }
        if (IsAppealZone && IsWazaFireable && isWazaFireable == false)
        {
            AppealZoneAnimator.SetTrigger(AppealZoneTriggerNames[(int)AttackModeDefine.AppealZoneStatus.On]);
            ActionController.ChangeAuraAnimatorState(AttackModeDefine.AppealZoneStatus.On);
        }

        IsWazaFireable = isWazaFireable;
    }

    /// <summary>
    /// Drops to the bottom row and places the character at once through SetYoukaiPosition rather
    /// than a queued move. The appeal zone flags are left to SetAfterAppeal.
    /// </summary>
    internal void SetAfterAppealPos()
    {
        CurrentPanelPos = new Vector2(CurrentPanelPos.x, 0f);
        SetYoukaiPosFromMoveTargetPos();
        SetIsEnableMoveDirection();
    }

    internal void SetAfterAppeal()
    {
        IsAppealZone = false;
        ActionController.ChangeAuraAnimatorState(AttackModeDefine.AppealZoneStatus.Off);
        AppealZoneAnimator.SetTrigger(AppealZoneTriggerNames[(int)AttackModeDefine.AppealZoneStatus.Off]);
    }

    internal void DestoryAttackEffectList()
    {
        ActionController.DestoryAttackEffectList();
    }

    internal void SetActiveAdditionEffect(CharacterActionController.AdditionEffectType type)
    {
        ActionController.SetActiveAdditionEffect(type, CurrentPanelPos);
    }

    internal void ClearAllProcessed()
    {
        ActionController.ClearAllProcessed();
    }

    /// <summary>
    /// Call this before SetAlertStartPanelPos, which overwrites the row and clears the appeal zone
    /// flag.
    /// </summary>
    internal void SavePrevAlertPanelPos()
    {
        PrevAlertPanelPos = CurrentPanelPos;
        PrevAlertIsAppealZone = IsAppealZone;
    }

    /// <summary>
    /// Keeps x, sets row 1 and queues a move there. The zone trigger fires only if its object is
    /// active, and item pickup is switched off.
    /// </summary>
    internal void SetAlertStartPanelPos()
    {
        CurrentPanelPos.y = 1;
        SetIsEnableMoveDirection();
        MoveChara();

        if (IsAppealZone)
        {
            if (AppealZoneAnimator.gameObject.activeSelf)
            {
                AppealZoneAnimator.SetTrigger(AppealZoneTriggerNames[(int)AttackModeDefine.AppealZoneStatus.Off]);
            }

            IsAppealZone = false;
        }

        YoukaiCollision.IsEnableGetItem = false;
        Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNameAtkJumpArtist);
    }


    /// <summary>
    /// Restores the saved panel and queues a move. A saved appeal zone brings back the flag and the
    /// aura but fires no zone trigger, and a saved false leaves IsAppealZone as it is.
    /// </summary>
    internal void SetPrevAlertPanelPos()
    {
        CurrentPanelPos = PrevAlertPanelPos;
        SetIsEnableMoveDirection();
        MoveChara();

        if (PrevAlertIsAppealZone)
        {
            IsAppealZone = PrevAlertIsAppealZone;

            if (IsWazaFireable == false)
            {
                ActionController.ChangeAuraAnimatorState(AttackModeDefine.AppealZoneStatus.On);
            }
            else
            {
                ActionController.ChangeAuraAnimatorState(AttackModeDefine.AppealZoneStatus.Full);
            }
        }

        Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNameAtkJumpArtist);
    }


    /// <summary>
    /// Sets the panel directly. The slot index is x + 2, so x = -2 gives 0 and x = 2 gives 4, and
    /// row 2 counts as the appeal zone.
    /// </summary>
    internal void SetTutorialLiveBattlePanelPos(float panelPosX = 0f, float panelPosY = 0f)
    {
        CurrentPanelPos.x = panelPosX;
        CurrentPanelPos.y = panelPosY;
        CurrentPositionIndex = (int)panelPosX + 2;
        SetIsEnableMoveDirection();
        MoveChara();
        IsAppealZone = (panelPosY == 2) ? true : false;
        Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNameAtkJumpArtist);
    }
}
