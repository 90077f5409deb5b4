/*
 * Coordinates the audience youkai on the attack-mode floor. Init turns master IDs and levels into
 * AudienceYoukaiData, sorts them, binds each to the AudienceYoukaiOne at its Index, then gives
 * them non-clashing rows (areas) and distinct random columns and starts them walking. Two arrays
 * are kept in different orders: AudienceYoukaiOnes in slot order and AudienceYoukaiDatas in sorted
 * order, linked through the data's Index. Once IsInit is set, Update polls for the Damage status
 * and picks a new column scored against the controllers given by SetArtistData. CheckLifeStatus
 * sends escaping youkai to the rear rows and reshuffles the rest.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;


public class AudienceYoukaiManager : MonoBehaviour
{
    /// <summary>
    /// Scene-assigned slots; Start stores each one's array position as its ArrayIndex, and that
    /// position is the Index every AudienceYoukaiData points back to.
    /// </summary>
    [SerializeField]
    private AudienceYoukaiOne[] AudienceYoukaiOnes;

    /// <summary>
    /// Sorted by SortManager.AudienceDataSort in Init, so a position here is not a slot number; go
    /// through Index to reach the matching AudienceYoukaiOne.
    /// </summary>
    private AudienceYoukaiData[] AudienceYoukaiDatas;
    /// <summary>
    /// Supplied by SetArtistData; GetDamagedMovePanel sizes its column scores from this array, so
    /// it has to be set before any Damage status is handled.
    /// </summary>
    private AttackModeController[] AttackModeControllers;

    //このスクリプトの初期化が終わったかどうか
    private bool IsInit = false;

    /// <summary>
    /// Offset applied by SetUnderFloor, ten units straight down per call.
    /// </summary>
    private readonly Vector3 AddPosUnderFloor = new Vector3(0, -10, 0);

    //開始時のX座標を規定
    private readonly int StartPosXInitialValue = -100;
    //近接演算が必要な時、演算結果が薄くならないための誤差値
    private readonly int exceptionCount = 1000;
    //攻撃までの時間(仮)
    public static int AttackNumber = 100;

	// Use this for initialization
	void Start ()
    {
        // Only the indices are assigned here; the youkai data itself arrives later through Init.
        if (AudienceYoukaiOnes != null)
        {
            for (int i = 0; i < AudienceYoukaiOnes.Length; i++)
            {
                AudienceYoukaiOnes[i].ArrayIndex = i;
            }
        }
    }

    /// <summary>
    /// The two arrays are read in parallel by position, and data i is bound to slot i, so
    /// AudienceYoukaiOnes needs at least as many slots as there are IDs.
    /// </summary>
    internal void Init(int[] audienceYoukaiIDs, int[] deliveryAudienceYoukaiLevels)
    {
        AudienceYoukaiDatas = new AudienceYoukaiData[audienceYoukaiIDs.Length];

        for (int i = 0; i < AudienceYoukaiDatas.Length; i++)
        {
            // A non-positive ID is treated as an empty slot; it still gets a data entry so that
            // every slot is bound.
            if (audienceYoukaiIDs[i] > 0)
            {
                MasterData.AudienceYoukaiAI data = Database<MasterData.AudienceYoukaiAI>.Get(audienceYoukaiIDs[i]);
                MasterData.AudienceYoukaiParameter parameter = AudienceYoukaiParameterDatabase.GetYoukaiIdAndLevel(audienceYoukaiIDs[i], deliveryAudienceYoukaiLevels[i]);
                AudienceYoukaiDatas[i] = new AudienceYoukaiData(i, data.MovePriority(), parameter.Hp(), data.RowMoveAccumulation(), data.BackMoveAccumulation(), data.StartPosition());
            }
            else
            {
                // Placeholder for an empty slot: priority 99, zero HP, zero move accumulations and
                // a fixed start position of 1.
                AudienceYoukaiDatas[i] = new AudienceYoukaiData(i, 99, 0.0f, 0.0f, 0.0f, 1);
            }
        }

        // From here on AudienceYoukaiDatas is in comparer order, which is the order InitAI and
        // CheckLifeStatus hand out rows in, so earlier entries get first claim.
        Array.Sort(AudienceYoukaiDatas, SortManager.AudienceDataSort);

        for (int i = 0; i < AudienceYoukaiDatas.Length; i++)
        {
            // Index is the pre-sort position i, so each data goes back to the slot it was built
            // for.
            AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].SetYoukaiData(AudienceYoukaiDatas[i]);
        }



        // Rows and start panels depend on the sorted order and the bound data, so this runs after
        // both; IsInit is set last so Update skips the half-built state.
        InitAI();
        IsInit = true;
    }

    void Update()
    {
        if(IsInit == false)
        {
            return;
        }

        float currentTime = Time.deltaTime;

        for (int i = 0; i < AudienceYoukaiOnes.Length; i++)
        {
            // Damage acts as a one-shot flag: SetDamageMoveStatus clears it to None at once, so
            // each hit is handled on a single frame.
            if (AudienceYoukaiOnes[i].GetCurrentStatus() == AttackModeDefine.AudienceYoukaiStatus.Damage)
            {
                SetDamageMoveStatus(i);
            }
        }
    }

    /// <summary>
    /// Status is reset to None first; then, if the youkai is flagged to move on damage, a new
    /// column is chosen. A downed youkai keeps its place but still has its move accumulation reset,
    /// and SetDamageMovePosition runs in every case.
    /// </summary>
    private void SetDamageMoveStatus(int index)
    {
        AudienceYoukaiOnes[index].SetStatus(AttackModeDefine.AudienceYoukaiStatus.None);

        if (AudienceYoukaiOnes[index].GetIsDamageMove())
        { 
            // The panel is chosen before the down check, so the random pick inside
            // GetDamagedMovePanel happens even for a downed youkai.
            Vector2 damagedMoveTarget = GetDamagedMovePanel(index);
            //死んでないなら,妖怪にダメージを受けた結果の移動する場所のターゲット指示
            if (!AudienceYoukaiOnes[index].GetIsDown())
            {
                AudienceYoukaiOnes[index].SetMoveTargetPanel(damagedMoveTarget);
                //妖怪の状態を移動状態にする
                AudienceYoukaiOnes[index].SetStatus(AttackModeDefine.AudienceYoukaiStatus.Move);
                AudienceYoukaiOnes[index].SetTriggerAnim("Walk");
            }
            //切りのいいところからポジションを再開するため（後半途中からのアニメーションにした）
            AudienceYoukaiOnes[index].ResetMoveAccumulationDamage();
        }

        AudienceYoukaiOnes[index].SetDamageMovePosition();
    }

    /// <summary>
    /// Snapshot of each slot's target panel, in slot order.
    /// </summary>
    private Vector2[] GetCurrentYoukaiPanels()
    {
        Vector2[] youkaiTargetPanels = new Vector2[AudienceYoukaiOnes.Length];

        for (int i = 0; i < AudienceYoukaiOnes.Length; i++)
        {
            youkaiTargetPanels[i] = AudienceYoukaiOnes[i].GetTargetPanel();
        }

        return youkaiTargetPanels;
    }

    /// <summary>
    /// Switches to Attack with the Stand animation and restarts its attack timer from zero.
    /// </summary>
    internal void SetAttackAudience(int index)
    {
        AudienceYoukaiOnes[index].SetStatus(AttackModeDefine.AudienceYoukaiStatus.Attack);
        AudienceYoukaiOnes[index].SetTriggerAnim("Stand");
        AudienceYoukaiOnes[index].CurrentAttackTime = 0;
    }

    /// <summary>
    /// An index of -1, the default, applies isStop to every slot; any other value applies it to
    /// that slot only.
    /// </summary>
    internal void SetStopAudience(bool isStop, int index = -1)
    {
        if (index == -1)
        {
            for (int i = 0; i < AudienceYoukaiOnes.Length; i++)
            {
                AudienceYoukaiOnes[i].SetStopYoukai(isStop);
            }
        }
        else
        {
            AudienceYoukaiOnes[index].SetStopYoukai(isStop);
        }
    }

    /// <summary>
    /// Returns true only on the transition to down, so a caller can react once per youkai; later
    /// calls change nothing and return false.
    /// </summary>
    internal bool SetDownAudience(int index)
    {
        if (!AudienceYoukaiOnes[index].GetIsDown())
        {
            AudienceYoukaiOnes[index].SetDown();
            //初めて死んだ妖怪かどうか
            return true;
        }

        //初めて死んだ妖怪ではない
        return false;
    }
     
    /// <summary>
    /// 妖怪が死んだらフロアの下に埋めるための
    /// </summary>
    internal void SetUnderFloor()
    {
        // Applies to every slot, downed or not, and each call lowers them by another ten units.
        for(int i = 0; i < AudienceYoukaiOnes.Length; i++)
        {
            AudienceYoukaiOnes[i].AddPos(AddPosUnderFloor);
        }
    }

    /// <summary>
    /// 開始時の妖怪を配置する
    /// </summary>
    private void InitAI()
    {
        //重複エリアを避けて、詰め替える。
        for (int i = 0; i < AudienceYoukaiDatas.Length; i++)
        {
            // Entries are settled in sorted order, and the check compares against the others'
            // CurrentArea, so an earlier entry keeps its wanted Area and a later clashing one is
            // moved.
            if (GetIsAreaRepeated(i, AudienceYoukaiDatas[i].Area))
            {
                // Not forced, so SubstitutionArea can still look at who already holds Center.
                AudienceYoukaiDatas[i].CurrentArea = SubstitutionArea(i, AudienceYoukaiDatas[i].Area);
            }
            else
            {
                AudienceYoukaiDatas[i].CurrentArea = AudienceYoukaiDatas[i].Area;
            }
        }


        InitAreaPosition();
    }

    /// <summary>
    /// ListのIndex順にStart_Positionの値を全角度で左右に押し出す
    /// </summary>
    private void InitAreaPosition()
    {
        Vector2 target = Vector2.zero;
        // Filled with -100, outside the drawn range, so unfilled entries never look like a taken
        // column.
        int[] startPositions = Enumerable.Repeat(StartPosXInitialValue, AudienceYoukaiDatas.Length).ToArray();

        for (int i = 0; i < AudienceYoukaiDatas.Length; i++)
        {
            while (true)
            {
                // Unity's integer Random.Range excludes the maximum, so the columns drawn are -2,
                // -1, 0 and 1; the loop redraws until it gets one no earlier entry holds.
                int start = UnityEngine.Random.Range(-2, 2);
                //値のかぶりが無かったら設定する
                if (Array.IndexOf(startPositions, start) == -1)
                {
                    startPositions[i] = start;
                    break;
                }
            }

            // Panel x is the column and y is the row cast from CurrentArea; the youkai then walks
            // there.
            AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].
                SetMoveTargetPanel(new Vector2(startPositions[i], (int)AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].GetYoukaiData().CurrentArea));
            AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].SetStatus(AttackModeDefine.AudienceYoukaiStatus.Move);
            AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].SetTriggerAnim("Walk");
        }
    }

    /// <summary>
    /// 重複エリア検知
    /// </summary>
    /// <param name="exclusionIndex">比較しない妖怪index（exclusion = 除去）</param>
    /// <param name="area">判定するエリア</param>
    /// <returns></returns>
    private bool GetIsAreaRepeated(int exclusionIndex ,AttackModeDefine.AudienceArea area)
    {
        // True as soon as any other entry's CurrentArea equals area; the entry at exclusionIndex
        // is skipped so a youkai never clashes with itself.
        for (int i = 0; i < AudienceYoukaiDatas.Length; i++)
        {
            if(i == exclusionIndex)
            {
                continue;
            }

            if (AudienceYoukaiDatas[i].CurrentArea == area)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Front and Back move to Center, or, when not forced and some entry already holds Center, to
    /// the opposite end (Front to Back, Back to Front); forced, they go to Center whoever holds it.
    /// An area with no case here, None included, returns None.
    /// </summary>
    private AttackModeDefine.AudienceArea SubstitutionArea(int exclusionIndex ,AttackModeDefine.AudienceArea area, bool isForcedOverwrite = false)
    {
        AttackModeDefine.AudienceArea newArea = AttackModeDefine.AudienceArea.None;
        switch (area)
        {
            case AttackModeDefine.AudienceArea.Front:
                newArea = AttackModeDefine.AudienceArea.Center;

                //強制的にエリア置き換えをするか
                if (!isForcedOverwrite)
                {
                    //FrontとCenterのエリアに重複があったらBackを入れる
                    for (int i = 0; i < AudienceYoukaiDatas.Length; i++)
                    {
                        if (AudienceYoukaiDatas[i].CurrentArea == AttackModeDefine.AudienceArea.Center)
                        {
                            newArea = AttackModeDefine.AudienceArea.Back;
                        }
                    }
                }
                break;
            // The forced flag is not checked here. The first entry in array order decides: one
            // whose CurrentArea is None gives Back, one in Back gives Front; if neither is found,
            // Front or Back is picked with equal chance.
            case AttackModeDefine.AudienceArea.Center:
                //CenterとFront,Backのエリアに重複がない場合ランダムでCenterを埋めるため先にチェックする
                for (int i = 0; i < AudienceYoukaiDatas.Length; i++)
                {
                    //CenterはBackが空いてる場合Backを入れる
                    if (AudienceYoukaiDatas[i].CurrentArea == AttackModeDefine.AudienceArea.None)
                    {
                        newArea = AttackModeDefine.AudienceArea.Back;
                        break;
                    }
                    //それでもない場合Backが空いてる場合Frontを入れる
                    else if (AudienceYoukaiDatas[i].CurrentArea == AttackModeDefine.AudienceArea.Back)
                    {
                        newArea = AttackModeDefine.AudienceArea.Front;
                        break;
                    }
                }
                //それでもない場合ランダムでFront or Backを入れる
                if(newArea == AttackModeDefine.AudienceArea.None)
                {
                    int rand = UnityEngine.Random.Range(0, 2);
                    if (rand == 0)
                    {
                        newArea = AttackModeDefine.AudienceArea.Front;
                    }
                    else
                    {
                        newArea = AttackModeDefine.AudienceArea.Back;
                    }
                }
                break;
            case AttackModeDefine.AudienceArea.Back:
                newArea = AttackModeDefine.AudienceArea.Center;
                //強制的にエリア置き換えをするか
                if (!isForcedOverwrite)
                {
                    //BackとCenterのエリアに重複があったらFrontを入れる
                    for (int i = 0; i < AudienceYoukaiDatas.Length; i++)
                    {
                        if (AudienceYoukaiDatas[i].CurrentArea == AttackModeDefine.AudienceArea.Center)
                        {
                            newArea = AttackModeDefine.AudienceArea.Front;
                        }
                    }
                }
                break;
        }

        return newArea;
    }

    /// <summary>
    /// One score per entry of AttackModeControllers: a controller standing within
    /// TargetPosXThreshold of the youkai on x adds 1, the youkai being weak to its attribute adds
    /// 1, resisting removes 1, and an appeal zone adds 1. The lowest score wins.
    /// </summary>
    private Vector2 GetDamagedMovePanel(int index)
    {
        //各トレースエリアが対応するx軸*重要*
        int[] traceAreaPanel = new int[AttackModeControllers.Length];
        for (int i = 0;i < traceAreaPanel.Length;i++)
        {
            //空いているエリアではtraceAreaPanel[i] = 0になる。空いている
            if (AttackModeDefine.IsInclusive(AttackModeControllers[i].ActionController.transform.localPosition.x, AudienceYoukaiOnes[index].transform.localPosition.x - AttackModeDefine.TargetPosXThreshold, AudienceYoukaiOnes[index].transform.localPosition.x + AttackModeDefine.TargetPosXThreshold))
            {
                traceAreaPanel[i]++;
            }

            switch (AttackModeDefine.GetAttributeEffective(AudienceYoukaiOnes[index].GetAttribute(), AttackModeControllers[i].ActionController.Attribute))
            {
                case AttackModeDefine.AttributeEffect.Normal:
                    break;
                case AttackModeDefine.AttributeEffect.Resist:
                    //妖怪耐性あり
                    traceAreaPanel[i]--;
                    break;
                case AttackModeDefine.AttributeEffect.Weak:
                    //妖怪弱点あり
                    traceAreaPanel[i]++;
                    break;
            }

            if (AttackModeControllers[i].GetIsAppealZone())
            {
                //高火力攻撃ゾーンあり
                traceAreaPanel[i]++;
            }
        }

        for(int i = 0;i < AudienceYoukaiOnes.Length;i++)
        {
            // Column index is panel x plus 2, so x = -2 maps to 0. Every youkai's target column
            // gets 1000, the hit one's own included, so any free column beats any taken one. The
            // loop bound comes from AudienceYoukaiOnes but it reads AudienceYoukaiDatas, so both
            // need the same length.
            traceAreaPanel[(int)(AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].GetTargetPanel().x + 2)] += exceptionCount;
        }

        int notReverseMaxIndex = traceAreaPanel.Min();
        List<int> notReverseMaxIndexs = new List<int>();

        for (int i = 0; i < traceAreaPanel.Length; i++)
        {
            if (traceAreaPanel[i] == notReverseMaxIndex)
            {
                notReverseMaxIndexs.Add(i);
            }
        }

        // Scores [1,0,2,-1] with targets at x = -2 and 0 become [1001,0,1002,-1]; the minimum -1
        // sits only at index 3, giving x = 1. Ties are picked uniformly, and the row stays the
        // youkai's CurrentArea.
        int rand = UnityEngine.Random.Range(0, notReverseMaxIndexs.Count);
        return new Vector2(notReverseMaxIndexs[rand] - 2, (int)AudienceYoukaiOnes[index].GetYoukaiData().CurrentArea);
    }


    /// <summary>
    /// lifes is read by slot (the data's Index) while the loop walks sorted data. A youkai escapes
    /// once its life is at or below 100 minus its EscapeHpThreshold; a threshold of 30 means 70 or
    /// less. Only Alive ones switch, so each escape is reported once.
    /// </summary>
    internal void CheckLifeStatus(float[] lifes)
    {
        bool isStatusChanged = false;

        for (int i = 0; i < lifes.Length; i++)
        {
            if (lifes[AudienceYoukaiDatas[i].Index] <= 100 - AudienceYoukaiDatas[i].EscapeHpThreshold)
            {
                if (AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].GetLifeStatus() == AttackModeDefine.AudienceYoukaiLifeStatus.Alive)
                {
                    AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].SetLifeStatus(AttackModeDefine.AudienceYoukaiLifeStatus.Escape);
                    isStatusChanged = true;
                }
            }
        }

        // Rows are reassigned only when some youkai turned to Escape during this call.
        if (isStatusChanged)
        {
            AttackModeDefine.AudienceArea escapeArea = AttackModeDefine.AudienceArea.Back;
            //逃げた妖怪のエリアを前詰め
            for (int i = 0; i < AudienceYoukaiDatas.Length; i++)
            {
                if (AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].GetLifeStatus() == AttackModeDefine.AudienceYoukaiLifeStatus.Escape)
                {
                    AudienceYoukaiDatas[i].CurrentArea = escapeArea;
                    // Escaped youkai, including those from earlier calls, take rows from Back
                    // downward in sorted order: the first gets Back, the next gets the enum value
                    // one below, and so on.
                    escapeArea--;

                    //（死んでいなければ）逃げた妖怪はその場に近いエリアに移動する
                    if (!AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].GetIsDown())
                    {
                        // The target keeps the current column and changes only the row; an
                        // attacking youkai gets the new target, but its status and animation are
                        // left alone.
                        AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].SetMoveTargetPanel(new Vector2(AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].GetTargetPanel().x, (int)AudienceYoukaiDatas[i].CurrentArea));
                        if (AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].GetCurrentStatus() != AttackModeDefine.AudienceYoukaiStatus.Attack)
                        {
                            AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].SetStatus(AttackModeDefine.AudienceYoukaiStatus.Move);
                            AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].SetTriggerAnim("Walk");
                        }
                    }
                }
            }

            // Alive youkai are then moved by forced substitution: Front and Back go to Center, and
            // Center follows the scan in SubstitutionArea, which now sees the escapees' new rows.
            for (int i = 0; i < AudienceYoukaiDatas.Length; i++)
            {
                if (AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].GetLifeStatus() == AttackModeDefine.AudienceYoukaiLifeStatus.Alive)
                {
                    //変更前のエリア
                    AttackModeDefine.AudienceArea preArea = AudienceYoukaiDatas[i].CurrentArea;
                    AudienceYoukaiDatas[i].CurrentArea = SubstitutionArea(i ,AudienceYoukaiDatas[i].CurrentArea, true);
                    //生きていて、移動するなら
                    if (AudienceYoukaiDatas[i].CurrentArea != preArea && !AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].GetIsDown())
                    {
                        // A new target is issued only when the row actually changed and the youkai
                        // is not down.
                        AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].SetMoveTargetPanel(new Vector2(AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].GetTargetPanel().x, (int)AudienceYoukaiDatas[i].CurrentArea));
                        if (AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].GetCurrentStatus() != AttackModeDefine.AudienceYoukaiStatus.Attack)
                        {
                            AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].SetStatus(AttackModeDefine.AudienceYoukaiStatus.Move);
                            AudienceYoukaiOnes[AudienceYoukaiDatas[i].Index].SetTriggerAnim("Walk");
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Keeps the array reference that GetDamagedMovePanel scores columns from.
    /// </summary>
    internal void SetArtistData(AttackModeController[] attackModeControllers)
    {
        AttackModeControllers = attackModeControllers;
    }
}
