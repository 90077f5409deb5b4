/*
 * Places and starts the on-screen buttons of a music score during play, as one part of
 * MusicGameBase. SetNextCharaInfos ranks the delivered characters by agility once, into
 * NextCharaInfoList. GetAttackButtonCharaNumber later picks from that list which character an
 * attack button belongs to. GetAtkButtonCharaNumber turns that character's stage position into the
 * score's Xpos/Ypos, and SetPosAtkObjButton does the same from the queued AtkObjList.
 * AddCurrentButtonList then styles each score by its tag, links near-simultaneous buttons with
 * bars, starts the omen countdown and a light coroutine, and records the score in
 * CurrentButtonList.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using System.Collections;
using System.Collections.Generic;

//---LoadMusicBase---
public abstract partial class MusicGameBase : UseSceneBase
{
    /// <summary>
    /// Chooses the character for an attack button, writes that character's button position into
    /// score and returns the chosen number. Artist characters (below ArtistCharaMax) are placed
    /// from their attack-mode panel position. Other characters are placed from the transform of
    /// their audience youkai, or of the boss when IsGuestBoss. On an invalid number the error is
    /// logged and score is left untouched, so the caller must check the returned value.
    /// </summary>
    private int GetAtkButtonCharaNumber(ref MusicScore score, bool isLong)
    {
        int charaNum = GetAttackButtonCharaNumber(isLong);

        if (GetIsInvalidCharaNumber(charaNum))
        {
            Debug.LogError("Fatal Error charaNum = " + charaNum);
            return(charaNum);
        }

        if(GetIsArtistChara(charaNum))
        {
            // scalePos.x drives the horizontal offset and scalePos.y the vertical offset in both
            // camera formulas below.
            Vector2 scalePos = AttackModeControllerList[charaNum].GetCurrentPanelPos();

            if(CurrentAttackModeCameraNum == AttackModeDefine.CameraPosition.Far)
            {
                // Far camera: x is mirrored and shrinks by 10% per y step. Example: x = 2, y = 1,
                // AtkButtonUnitPosX = 100 gives 2 * 100 * -1 * 0.9 = -180, and Ypos rises by
                // AtkButtonAdjustPosY per y step.
                score.Xpos = (int)(scalePos.x * AtkButtonUnitPosX * -1 * (1 - scalePos.y * 0.1f));
                score.Ypos = (int)(AtkButtonBasePosY + scalePos.y * AtkButtonAdjustPosY);
            }
            else
            {
                // Near camera uses a wider unit, AtkButtonUnitPosX + AdjsustAddPosXNear, without
                // the per-y shrink. Only y equal to MaxVerticalMoveCnt gets its own X scale and a
                // Y raised by PanelSizeZNear; every other y shares AtkButtonBasePosYNear.
                score.Xpos = (int)(scalePos.x * -(AtkButtonUnitPosX + AdjsustAddPosXNear));

                if(scalePos.y == AttackModeDefine.MaxVerticalMoveCnt)
                {
                    score.Xpos = (int)(score.Xpos * AdjsustMulePosXNear);
                    score.Ypos = (int)(AtkButtonBasePosYNear + PanelSizeZNear);
                }
                else
                {
                    score.Ypos = (int)AtkButtonBasePosYNear;
                }
            }
        }
        else
        {
            Vector3 basePos;
            if (!IsGuestBoss)
            {
                // Audience characters are numbered after the artists, so subtracting
                // ArtistCharaMax gives the StageAudienceYoukais index.
                basePos = StageAudienceYoukais[GetAudienceCharaIndex(charaNum)].gameObject.transform.localPosition;
            }
            else
            {
                basePos = BossController.gameObject.transform.localPosition;
            }

            if (CurrentAttackModeCameraNum == AttackModeDefine.CameraPosition.Far)
            {
                // X mirrors the local x with a camera-dependent factor. Y maps depth linearly:
                // when -z equals AudienceYoukaiUnderPosZ the result is
                // AudienceYoukaiButtonUnderPosY, and each further AudienceYoukaiSizePosZ adds
                // AudienceYoukaiButtonSizePosY. The near branch uses the same Y formula.
                score.Xpos = -(int)(AudienceYoukaiFarButtonAdjustPosX * basePos.x);
                score.Ypos = (int)(AudienceYoukaiButtonUnderPosY + AudienceYoukaiButtonSizePosY * ((-basePos.z - AudienceYoukaiUnderPosZ) / AudienceYoukaiSizePosZ));
            }
            else
            {
                score.Xpos = -(int)(AudienceYoukaiNearButtonAdjustPosX * basePos.x);
                score.Ypos = (int)(AudienceYoukaiButtonUnderPosY + AudienceYoukaiButtonSizePosY * ((-basePos.z - AudienceYoukaiUnderPosZ) / AudienceYoukaiSizePosZ));
            }
        }

        // IsiPhoneX scaling runs after either placement, with an extra Y factor for long buttons;
        // each int cast truncates.
        if(IsiPhoneX)
        {
            score.Xpos = (int)(score.Xpos * AdjsustMulePosXiPhoneX);
            score.Ypos = (int)(score.Ypos * AdjsustMulePosYiPhoneX);

            if(isLong)
            {
                score.Ypos = (int)(score.Ypos * AdjsustMulePosYLongiPhoneX);
            }
        }

        // This final Y scale is rounded rather than truncated and applies on every valid path.
        score.Ypos = Mathf.RoundToInt(score.Ypos * TapButtonAdjustPosY);

        return(charaNum);
    }

    /// <summary>
    /// Takes the next position from the front of AtkObjList, so each call consumes one entry in
    /// placement order. It writes that position into score.AtkObjPos, Xpos and Ypos using the
    /// far-camera artist formula. When the queue is empty it returns false with a warning and
    /// leaves score unchanged.
    /// </summary>
    private bool SetPosAtkObjButton(ref MusicScore score)
    {
        bool result = false;

        if (AtkObjList.Count > 0)
        {
            Vector2 scalePos = AtkObjList[0];
            AtkObjList.RemoveAt(0);

            score.AtkObjPos = scalePos;
            score.Xpos = (int)(scalePos.x * AtkButtonUnitPosX * -1 * (1 - scalePos.y * 0.1f));
            score.Ypos = (int)(AtkButtonBasePosY + scalePos.y * AtkButtonAdjustPosY);

            // Flick objects are shifted by AtkObjFlickPosAdjust along score.Angle: 0 moves +X, 180
            // moves -X, 90 moves +Y and 270 moves -Y. Any other angle gets no shift.
            if (IsAtkObjFlick())
            {
                if (score.Angle == 0)
                {
                    score.Xpos += AtkObjFlickPosAdjust;
                }
                else if (score.Angle == 180)
                {
                    score.Xpos -= AtkObjFlickPosAdjust;
                }
                else if (score.Angle == 90)
                {
                    score.Ypos += AtkObjFlickPosAdjust;
                }
                else if (score.Angle == 270)
                {
                    score.Ypos -= AtkObjFlickPosAdjust;

                    // A downward flick on IsiPhoneX is scaled here and again by the general factor
                    // below, so both multipliers apply.
                    if (IsiPhoneX)
                    {
                        score.Ypos = (int)(score.Ypos * AdjsustMulePosYFlickDowniPhoneX);
                    }
                }
            }
            
            if (IsiPhoneX)
            {
                score.Xpos = (int)(score.Xpos * AdjsustMulePosXiPhoneX);
                score.Ypos = (int)(score.Ypos * AdjsustMulePosYiPhoneX);
            }

            score.Ypos = Mathf.RoundToInt(score.Ypos * TapButtonAdjustPosY);

            result = true;
        }
        else
        {
            Debug.LogWarning("AtkObj数、オブジェクトが配置されていません");
        }

        return (result);
    }

    /// <summary>
    /// Fills CmpValueAddTable and appends one AttakcButtonCharaInfo per candidate to
    /// NextCharaInfoList, which GetAttackButtonCharaNumber reads. The list position doubles as the
    /// character number. Artist entries from DeliveryUserYoukais come first. Audience entries
    /// follow only when neither IsGuestBoss nor IsAudienceAttackOff is set.
    /// </summary>
    private void SetNextCharaInfos()
    {
        // Audience attacks are off in areas up to FirstAreaID. They are also off in areas up to
        // SecondAreaID for stages up to SecondAreaStageID. The flag must be set here, before the
        // audience loop below reads it.
        if(Singleton<UserDataManager>.Instance.GetCurrentAreaID() <= FirstAreaID)
        {
            IsAudienceAttackOff = true;
        }
        else
        {
            if (Singleton<UserDataManager>.Instance.GetCurrentAreaID() <= SecondAreaID && Singleton<UserDataManager>.Instance.GetCurrentStageNumber() <= SecondAreaStageID)
            {
                IsAudienceAttackOff = true;
            }
        }

        for (int i = 0; i < CmpValueAddTable.Length; i++)
        {
            // Entries are looked up by name with a 1-based suffix, so index 0 reads
            // OrderParamNameBase + "1".
            string name = OrderParamNameBase + (i + 1).ToString();
            CmpValueAddTable[i] = GameConstantDatabase.ToFloat(name);
        }

        List<int> agilitys = new List<int>();

        for(int i = 0; i < DeliveryUserYoukais.Length; i++)
        {
            MasterData.YoukaiParameter currentData = YoukaiParameterDatabase.GetYoukaiIdAndLevel(DeliveryUserYoukais[i].youkai_id, DeliveryUserYoukais[i].level);
            agilitys.Add(currentData.Agility());
        }
        if(!IsGuestBoss&&!IsAudienceAttackOff)
        {
            for(int i=0;i<DeliveryAudienceYoukaiIds.Length;i++)
            {
                // An empty audience slot (id 0 or less) stays -1 so later positions still line up
                // with character numbers.
                int agility = -1;

                if(DeliveryAudienceYoukaiIds[i] > 0)
                {
                    MasterData.AudienceYoukaiParameter currentData = AudienceYoukaiParameterDatabase.GetYoukaiIdAndLevel(DeliveryAudienceYoukaiIds[i], DeliveryAudienceYoukaiLevels[i]);
			        agility = currentData.Agility();
                }

                agilitys.Add(agility);
            }
        }

        // A rank is the count of other entries with strictly lower agility. The slowest valid
        // entry gets 0, ties share a rank, and -1 slots raise everyone else's rank. Example:
        // agilities [5, 3, 5, -1] give ranks 2, 1, 2, and the last is skipped. Rank can reach
        // agilitys.Count - 1, so CmpValueAddTable needs that many entries.
        for (int i = 0; i < agilitys.Count; i++)
        {
			AttakcButtonCharaInfo newInfo = new AttakcButtonCharaInfo();
            // Entries with -1 agility are still appended, left as constructed, so indices stay
            // aligned.
            if(agilitys[i]!=-1)
            {
                newInfo.CharaNum = i;
                int rank = 0;
                for(int j=0;j<agilitys.Count;j++)
                {
                    if(i != j)
                    {
                        if(agilitys[i] > agilitys[j])
                        {
                            rank++;
                        }
                    }
                }

			    newInfo.CmpValue = CmpValueAddTable[rank];
			    newInfo.CmpValueAdd = CmpValueAddTable[rank];
            }

            NextCharaInfoList.Add(newInfo);
        }
    }

    /// <summary>
    /// Returns the character number for the next attack button. During the boss warning it cycles
    /// WarningPlayCharaTable. In a tutorial live battle it uses GetTutorialLiveBattleCharaNum.
    /// Otherwise it picks from NextCharaInfoList. It returns -1 when nothing is picked, which
    /// GetIsInvalidCharaNumber rejects.
    /// </summary>
    private int GetAttackButtonCharaNumber(bool isLong)
    {
        int retCharaNum = -1;

        if(!IsBossWarningPlay())
        {
            if(!IsSetTutorialLiveBattleID())
            {
                int pickNum = -1;
                // Starting at CmpValueLarge with a strict less-than test means entries set to that
                // value by SetAudienceCharaLargeValue are never picked.
                float compareValue = CmpValueLarge;

                // Normal selection runs when no appeal chance is pending, once its button has been
                // issued, or for long buttons. It keeps the lowest CmpValue, and the earliest
                // index wins on ties.
                if(AppealChanceCharaNum == -1 || IsAppealChanceButton || isLong)
                {
                    for (int i = 0; i < NextCharaInfoList.Count; i++)
                    {
                        if (NextCharaInfoList[i].CmpValue < compareValue)
                        {
                            if (NextCharaInfoList[i].CharaNum != -1)
                            {
                                // For long buttons, a character whose waza can fire is passed
                                // over. The pending appeal-chance index is always passed over
                                // here.
                                if (isLong && GetIsWazaFireable(NextCharaInfoList[i].CharaNum))
                                {//lock
                                    ;
                                }
                                else
                                {
                                    if (AppealChanceCharaNum != i)
                                    {
                                        pickNum = i;
                                        compareValue = NextCharaInfoList[i].CmpValue;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // This is the first request after an appeal chance opens, so the appeal
                    // character is forced. IsAppealChanceButton is then set so later calls return
                    // to normal selection.
                    for (int i = 0; i < NextCharaInfoList.Count; i++)
                    {
                        if (NextCharaInfoList[i].CharaNum == AppealChanceCharaNum)
                        {
                            pickNum = i;
                            break;
                        }
                    }

                    if (pickNum != -1)
                    {
                        IsAppealChanceButton = true;
                    }
                }

                if (pickNum != -1)
                {
                    // The amplifier handed to GetNextCharaNumber halves the skill bonus.
                    // ArtistStatusUp of 1.2 gives 1 - 0.1 = 0.9 for artists, and AudienceParamDown
                    // of 1.2 gives 1 + 0.1 = 1.1 for audience. An effect of 1.0 leaves 1.0.
                    float amplifier = 1.0f;
                    if (GetIsArtistChara(NextCharaInfoList[pickNum].CharaNum))
                    {
                        amplifier = GetSkillEffect(SkillType.ArtistStatusUp) - 1.0f;
                        amplifier *= 0.5f;
                        amplifier = 1.0f - amplifier;
                    }
                    else
                    {
                        amplifier = GetSkillEffect(SkillType.AudienceParamDown) - 1.0f;
                        amplifier *= 0.5f;
                        amplifier = 1.0f + amplifier;
                    }
                    retCharaNum = NextCharaInfoList[pickNum].GetNextCharaNumber(amplifier);
                }
            }
            else
            {
                retCharaNum = GetTutorialLiveBattleCharaNum();
            }
        }
        else
        {
            // The warning table is read in a cycle of its first five entries; the index wraps to 0
            // after the fifth.
            retCharaNum = WarningPlayCharaTable[WarningPlayCharaIndex++];
            if(WarningPlayCharaIndex >= 5)
            {
                WarningPlayCharaIndex = 0;
            }
        }

        return (retCharaNum);
    }

    private bool GetIsInvalidCharaNumber(int charaNum)
    {
        // Valid numbers here are 0 through 7, and -1 marks no pick.
        return (charaNum == -1 || !(charaNum < 8));
    }

    private bool GetIsArtistChara(int charaNum)
    {
        return (charaNum < ArtistCharaMax);
    }

    private int GetAudienceCharaIndex(int charaNum)
    {
        return (charaNum - ArtistCharaMax);
    }

    /// <summary>
    /// Maps an audience index back to its NextCharaInfoList position and sets CmpValue to
    /// CmpValueLarge, so normal selection stops picking it. The Count check covers lists built
    /// without audience entries.
    /// </summary>
    private void SetAudienceCharaLargeValue(int audienceCharaIndex)
    {
        int charaNum = audienceCharaIndex + ArtistCharaMax;

        if(NextCharaInfoList.Count > charaNum)
        {
            NextCharaInfoList[charaNum].CmpValue = CmpValueLarge;
        }
    }

    /// <summary>
    /// Configures the button for one score by its tag. Unless the tag's branch rejects it, the
    /// effect object is stored in score.Ring and the score is appended to CurrentButtonList. Tap,
    /// artist attack, waza and flick buttons share one same-time chain
    /// (EventTimePreTapAndFlick/TagPreTapAndFlick); long buttons keep their own
    /// (EventTimePreLong/TagPreLong). A button within ButtonSameTimeLag of its chain's previous
    /// event gets a connecting bar. Example: previous 1000, lag 50, current 1040 draws a bar, but
    /// 1060 does not.
    /// </summary>
    protected void AddCurrentButtonList(MusicScore score)
    {
        GameObject goEffect = null;
        bool isOff = true;

        // The base image is positioned before the switch; boss long buttons are repositioned again
        // inside their branch.
        if (ImageTapBases.Length > score.nTag)
        {
            SetImageTrans(ImageTapBases[score.nTag], score.Xpos, score.Ypos, score.Angle);
        }

        // The score's span divided by 1000, e.g. 1500 between EventTime and EventEnd gives 1.5. It
        // is passed to the long, many-tap and flick effect creators.
        float longTime = (float)(score.EventEnd - score.EventTime) / 1000;

        bool isDraw = false;
        bool isButtonNormal = true;
        // How far this event lies ahead of the current BGM time; it is passed to every
        // CreateButtonBar call.
        long judgeTime = (score.EventTime - GetBgmTimeThis());

        switch (score.nTag)
		{
			case (int)MusicDataTag.TagTap:
			case (int)MusicDataTag.TagTap_1:
			case (int)MusicDataTag.TagTap_2:
			case (int)MusicDataTag.TagTap_3:
			case (int)MusicDataTag.TagTap_4:
			case (int)MusicDataTag.TagTap_5:
			case (int)MusicDataTag.TagTap_6:
			case (int)MusicDataTag.TagTap_7:
			case (int)MusicDataTag.TagTap_8:
			case (int)MusicDataTag.TagTap_9:
			case (int)MusicDataTag.TagTap_10:
			case (int)MusicDataTag.TagTap_11:
			case (int)MusicDataTag.TagTap_12:
			case (int)MusicDataTag.TagTap_13:
			case (int)MusicDataTag.TagTap_14:
			case (int)MusicDataTag.TagTap_15:
			case (int)MusicDataTag.TagTap_16:
			case (int)MusicDataTag.TagTap_17:
			case (int)MusicDataTag.TagTap_18:
			case (int)MusicDataTag.TagTap_19:
				// EventTimePreTapAndFlick > 0 means an earlier event exists in the chain.
				if(EventTimePreTapAndFlick > 0 &&
				   EventTimePreTapAndFlick + ButtonSameTimeLag > score.EventTime)
				{
					AddGoButtonBarList(CreateButtonBar(GetButtonBarPos(score.nTag), GetButtonBarPos(TagPreTapAndFlick), ButtonBarLifeTime, judgeTime, TapButtonBarRadius));
				}
				EventTimePreTapAndFlick = score.EventTime;
				TagPreTapAndFlick = score.nTag;

				
				goEffect = CreateTapEffect(score.nTag, score.IsSameTime);
				
				SetActiveOmenNumber(score.nTag);

				isOff = false;
				isDraw = true;

				DrawButtonOmenControllers[score.nTag].StartUntilButtonOn((long)(ButtonAppearTime * TapOnTimeParcent), ImageTapNumbers[score.nTag], ImageTapNumberTens[score.nTag], ImageTapNumberOnes[score.nTag]);
				StartCoroutine(TapLight(ImageTapBases[score.nTag], goEffect, score.IsSameTime));
				break;
			case (int)MusicDataTag.TagAtk:
			case (int)MusicDataTag.TagAtk_1:
			case (int)MusicDataTag.TagAtk_2:
			case (int)MusicDataTag.TagAtk_3:
			case (int)MusicDataTag.TagAtk_4:
			case (int)MusicDataTag.TagAtk_5:
			case (int)MusicDataTag.TagAtk_6:
			case (int)MusicDataTag.TagAtk_7:
			case (int)MusicDataTag.TagAtk_8:
			case (int)MusicDataTag.TagAtk_9:
			case (int)MusicDataTag.TagAtk_10:
			case (int)MusicDataTag.TagAtk_11:
			case (int)MusicDataTag.TagAtk_12:
			case (int)MusicDataTag.TagAtk_13:
			case (int)MusicDataTag.TagAtk_14:
			case (int)MusicDataTag.TagAtk_15:
			case (int)MusicDataTag.TagAtk_16:
			case (int)MusicDataTag.TagAtk_17:
			case (int)MusicDataTag.TagAtk_18:
			case (int)MusicDataTag.TagAtk_19:
				// In guest boss play an attack button is shown only while it still has an omen.
				// Otherwise isButtonNormal is cleared and the score is dropped.
				if (!IsGuestBoss || IsAtkButtonOmen (score.nTag)) {
					int atkIndex = GetTagAtkIndex (score.nTag);
					// AtkButtonCharaNums holds the character chosen earlier for this attack slot.
					int charaNum = AtkButtonCharaNums[atkIndex];
					
					Sprite atkSprite = (IsGuestBoss == false) ? SpriteAtkOff : SpriteAtkOffBoss;

                    bool isWazaFireable = false;
                    bool isArtistChara = false;
                    
					isArtistChara = GetIsArtistChara(charaNum);
					// Only artist attacks join the same-time chain and can get a bar. Audience
					// attacks always use SpriteAtkAudienceOff and leave the chain untouched.
					if (isArtistChara)
					{
                        isWazaFireable = GetIsWazaFireable(charaNum);
                        if (EventTimePreTapAndFlick > 0 &&
                            EventTimePreTapAndFlick + ButtonSameTimeLag > score.EventTime)
                        {
                            if (IsGuestBoss == false) {
                                AddGoButtonBarList (CreateButtonBar (GetButtonBarPos (score.nTag), GetButtonBarPos (TagPreTapAndFlick), ButtonBarLifeTime, judgeTime, TapButtonBarRadius));
                                atkSprite = SpriteAtkOffSameTime;
                            } else {
                                atkSprite = SpriteAtkOffSameTimeBoss;
                            }
                        }

                        // A fireable waza overrides any same-time sprite chosen above.
                        if(isWazaFireable)
                        {
                            atkSprite = SpriteAtkAppealOff;
                        }
                        else if(IsGuestBoss && !IsBossWarningPlay() && score.IsSameTime)
                        {
                            atkSprite = SpriteAtkOffSameTimeBoss;
                        }
                        
                        EventTimePreTapAndFlick = score.EventTime;
                        TagPreTapAndFlick = score.nTag;
                    }
                    else
                    {
                        atkSprite = SpriteAtkAudienceOff;
                    }

                    goEffect = CreateTapEffect(score.nTag, score.IsSameTime, false, isWazaFireable, !isArtistChara);
                    ImageTapBases [score.nTag].sprite = atkSprite;
					isOff = false;
					isDraw = true;

					DrawButtonOmenControllers [score.nTag].StartUntilButtonOn ((long)(ButtonAppearTime * TapOnTimeParcent), ImageTapNumbers [score.nTag], ImageTapNumberTens [score.nTag], ImageTapNumberOnes [score.nTag]);
					StartCoroutine (AtkLight (score.nTag, ImageTapBases [score.nTag], goEffect, score.IsSameTime));
					RemoveAtkButtonOmenList (score.nTag);
				} else {
					isButtonNormal = false;
				}
				break;
			case (int)MusicDataTag.TagAtkObj:
			case (int)MusicDataTag.TagAtkObj_1:
			case (int)MusicDataTag.TagAtkObj_2:
			case (int)MusicDataTag.TagAtkObj_3:
			case (int)MusicDataTag.TagAtkObj_4:
			case (int)MusicDataTag.TagAtkObj_5:
			case (int)MusicDataTag.TagAtkObj_6:
			case (int)MusicDataTag.TagAtkObj_7:
			case (int)MusicDataTag.TagAtkObj_8:
			case (int)MusicDataTag.TagAtkObj_9:
				// Attack objects are shown only while an omen remains for the tag; otherwise the
				// score is dropped.
				if (IsAtkButtonOmen(score.nTag))
				{
					if (IsAtkObjFlick() == false)
					{
						goEffect = CreateTapEffectAtkObj(score.nTag);

						isOff = false;
						isDraw = true;

						DrawButtonOmenControllers[score.nTag].StartUntilButtonOn((long)(ButtonAppearTime * TapOnTimeParcent), null, null, null);
                        StartCoroutine(AtkObjLight(score.nTag, ImageTapBases[score.nTag], goEffect));
                        RemoveAtkButtonOmenList(score.nTag);
                    }
                    else
                    {
						// Flick-type objects are drawn on the slot GetTagAtkObjFlickIndex returns
						// rather than on score.nTag. They reset the matching FlickEventWork entry,
						// and no light coroutine starts.
						int atkIndex = GetTagAtkObjFlickIndex(score.nTag);
						int flickIndex = GetTagFlickIndex(atkIndex);
						FlickEventWork[flickIndex].Init(-1, 0, 0);

						DrawButtonOmenControllers[atkIndex].StartUntilButtonOn((long)(CircleInTime * 1f), null, null, null);

						goEffect = CreateFlick(ImageTapBases[atkIndex], ImageFlickCircles[flickIndex], null, SpriteFlickOns[0], score.IsSameTime, longTime);

						SetImageAlpha (ImageTapBases [atkIndex], 1.0f);

						isOff = false;
					}
				}
				else
				{
					isButtonNormal = false;
				}
                break;
			case (int)MusicDataTag.TagWaza:
			case (int)MusicDataTag.TagWaza_1:
			case (int)MusicDataTag.TagWaza_2:
			case (int)MusicDataTag.TagWaza_3:
			case (int)MusicDataTag.TagWaza_4:
			case (int)MusicDataTag.TagWaza_5:
			case (int)MusicDataTag.TagWaza_6:
			case (int)MusicDataTag.TagWaza_7:
			case (int)MusicDataTag.TagWaza_8:
			case (int)MusicDataTag.TagWaza_9:				
				goEffect = CreateTapEffect(score.nTag, score.IsSameTime, true);
				
				SetActiveOmenNumber(score.nTag);
				
				DrawButtonOmenControllers[score.nTag].StartUntilButtonOn((long)(ButtonAppearTime * TapOnTimeParcent), ImageTapNumbers[score.nTag], ImageTapNumberTens[score.nTag], ImageTapNumberOnes[score.nTag]);
				
				StartCoroutine(WazaTapLight(ImageTapBases[score.nTag], ImageTapButtonWazas[GetTagWazaIndex(score.nTag)], goEffect));
				
				isOff = false;
                isDraw = true;
                
				if(EventTimePreTapAndFlick > 0 &&
				   EventTimePreTapAndFlick + ButtonSameTimeLag > score.EventTime)
				{
					AddGoButtonBarList(CreateButtonBar(GetButtonBarPos(score.nTag), GetButtonBarPos(TagPreTapAndFlick), ButtonBarLifeTime, judgeTime, TapButtonBarRadius));
				}
				EventTimePreTapAndFlick = score.EventTime;
				TagPreTapAndFlick = score.nTag;
				
				SetWazaButtonCount();
				break;
		case (int)MusicDataTag.TagLong:
		case (int)MusicDataTag.TagLong_1:
		case (int)MusicDataTag.TagLong_2:
		case (int)MusicDataTag.TagLong_3:
		case (int)MusicDataTag.TagLong_4:
		case (int)MusicDataTag.TagLong_5:
		case (int)MusicDataTag.TagLong_6:
		case (int)MusicDataTag.TagLong_7:
		case (int)MusicDataTag.TagLong_8:
		case (int)MusicDataTag.TagLong_9:
			// While TagExeSkipTimer is positive, long notes are dropped instead of shown.
			if ( TagExeSkipTimer <= 0 )
			{

				// In guest boss play the long button gets an attack character and is moved to it;
				// the number is kept in TagLongCharaNum.
				if (IsGuestBoss == true)
				{
					TagLongCharaNum = GetAtkButtonCharaNumber(ref score, true);
					SetImageTrans(ImageTapBases[score.nTag], score.Xpos, score.Ypos, score.Angle);
				}
				int longIndex = GetTagLongIndex(score.nTag);
				LongTapEventWork[longIndex].Init(-1, 0, 0);

				isOff = false;

				var nextscore = GetMusicScoreNext ();
				// && binds tighter than ||. The note is same-time if the previous long was within
				// the lag, or if the next score is a long starting within the lag. Only the first
				// case draws a bar here; the next long links back through EventTimePreLong when it
				// is added.
				if(EventTimePreLong > 0 &&
					EventTimePreLong + ButtonSameTimeLag > score.EventTime ||
					nextscore != null &&
					score.EventTime + ButtonSameTimeLag > nextscore.EventTime && IsTagLong( nextscore.nTag ))
				{
					if(EventTimePreLong > 0 &&
						EventTimePreLong + ButtonSameTimeLag > score.EventTime)
					{
						AddGoButtonBarList(CreateButtonBar(GetButtonBarPos(score.nTag), GetButtonBarPos(TagPreLong), ButtonBarLifeTime, judgeTime, LongButtonBarRadius));
					}
					score.IsSameTime = true;
				}

				goEffect = CreateLongTap(ImageTapBases [score.nTag], score.IsSameTime, longTime);

				DrawButtonOmenControllers[score.nTag].StartUntilButtonOn(CircleInTime * 1f, ImageTapNumbers[score.nTag], ImageTapNumberTens[score.nTag], ImageTapNumberOnes[score.nTag]);

				if (IsGuestBoss == false) {
					SetActiveOmenNumber (score.nTag);
				}

				// Updated only when the long is shown, so a dropped long never starts a bar.
				EventTimePreLong = score.EventTime;
				TagPreLong = score.nTag;
			}
			else
			{
				isButtonNormal = false;
			}
			break;
		case (int)MusicDataTag.TagMany:
		case (int)MusicDataTag.TagMany_1:
		case (int)MusicDataTag.TagMany_2:
		case (int)MusicDataTag.TagMany_3:
		case (int)MusicDataTag.TagMany_4:
		case (int)MusicDataTag.TagMany_5:
		case (int)MusicDataTag.TagMany_6:
		case (int)MusicDataTag.TagMany_7:
		case (int)MusicDataTag.TagMany_8:
		case (int)MusicDataTag.TagMany_9:
				// The many-tap effect lasts the note length plus JudgeTimingButtonAllFloat.
				goEffect = CreateManyTap(ImageTapBases[score.nTag], ImageManyTapCounts[GetTagManyIndex(score.nTag)], longTime + JudgeTimingButtonAllFloat );

				DrawButtonOmenControllers[score.nTag].StartUntilButtonOn(CircleInTime * 1f, ImageTapNumbers[score.nTag], ImageTapNumberTens[score.nTag], ImageTapNumberOnes[score.nTag]);

				int manyIndex = GetTagManyIndex(score.nTag);
			
				// Resets this slot's tap counter before the button can be tapped.
				ManyTapInputs[manyIndex] = 0;

				SetImageTrans(ImageManyTapEtcs[manyIndex], score.Xpos, score.Ypos, score.Angle);
				SetActiveOmenNumber(score.nTag);
				StartCoroutine(SetActiveTrueButton(ImageManyTapEtcs[manyIndex], true));
				
				isOff = false;
				break;

			case (int)MusicDataTag.TagFlick:
			case (int)MusicDataTag.TagFlick_1:
			case (int)MusicDataTag.TagFlick_2:
			case (int)MusicDataTag.TagFlick_3:
			case (int)MusicDataTag.TagFlick_4:
			case (int)MusicDataTag.TagFlick_5:
			case (int)MusicDataTag.TagFlick_6:
			case (int)MusicDataTag.TagFlick_7:
			case (int)MusicDataTag.TagFlick_8:
			case (int)MusicDataTag.TagFlick_9:
				int flickIndex2 = GetTagFlickIndex(score.nTag);
				FlickEventWork[flickIndex2].Init(-1, 0, 0);
				
				SetActiveOmenNumber(score.nTag);

				// Holds the number sprites assigned before StartUntilButtonOn runs, for
				// CreateFlick to use.
				var omenNumberSprites = new Sprite[]{ImageTapNumbers[score.nTag].sprite,
					    								 ImageTapNumberTens[score.nTag].sprite,
					    								 ImageTapNumberOnes[score.nTag].sprite};
				DrawButtonOmenControllers[score.nTag].StartUntilButtonOn(CircleInTime * 1f, ImageTapNumbers[score.nTag], ImageTapNumberTens[score.nTag], ImageTapNumberOnes[score.nTag]);

				// SpriteFlickOns index 0 is the normal sprite and index 1 the same-time sprite.
				Sprite flickSprite = score.IsSameTime == false ? SpriteFlickOns[0] : SpriteFlickOns[1];
				goEffect = CreateFlick(ImageTapBases[score.nTag], ImageFlickCircles[flickIndex2], omenNumberSprites, flickSprite, score.IsSameTime, longTime);

				SetImageAlpha (ImageTapBases [score.nTag], 1.0f);

				if(EventTimePreTapAndFlick > 0 &&
				   EventTimePreTapAndFlick + ButtonSameTimeLag > score.EventTime)
				{
					AddGoButtonBarList(CreateButtonBar(GetButtonBarPos(score.nTag), GetButtonBarPos(TagPreTapAndFlick), ButtonBarLifeTime, judgeTime, FlickButtonBarRadius));
				}
				EventTimePreTapAndFlick = score.EventTime;
				TagPreTapAndFlick = score.nTag;
				
				isOff = false;
				break;
		}

		// Rejected branches leave score out of CurrentButtonList and its Ring unset.
		if(isButtonNormal == true)
		{
			score.Ring = goEffect;

			// Branches that set no isDraw (long, many-tap, flick, attack objects) activate the
			// base image here, passing isOff on, and move it to first sibling.
			if(isDraw == false && ImageTapBases.Length > score.nTag)
			{
				StartCoroutine(SetActiveTrueButton(ImageTapBases[score.nTag], isOff));
				SetTapBaseAsFirstSibling(score.nTag);
			}
		
			CurrentButtonList.Add(score);
		}
	}

	/// <summary>
	/// Waits the delay given to StartUntilButtonOn, scaled by 0.001 for WaitForSeconds. It then
	/// shows the on sprite for TapOffTime before restoring the off sprite and scale. Same-time
	/// buttons use the SameTime variants in both steps.
	/// </summary>
	protected IEnumerator TapLight(Image tapButton, GameObject goEffect, bool isSameTime)
	{
		yield return new WaitForSeconds(ButtonAppearTime * TapOnTimeParcent * 0.001f);

		tapButton.sprite = isSameTime == false ? SpriteTapOn : SpriteTapOnSameTime;

		yield return new WaitForSeconds(TapOffTime);

		tapButton.sprite = isSameTime == false ? SpriteTapOff : SpriteTapOffSameTime;

		tapButton.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// After the on delay it rereads the slot's character from AtkButtonCharaNums and picks the on
	/// sprite: audience by default, appeal when a waza can fire, boss variants in guest boss play.
	/// It then stops the mark animation and clears the omen. Unlike TapLight it leaves the on
	/// sprite in place and only resets scale.
	/// </summary>
	protected IEnumerator AtkLight(int tagNum, Image tapButton, GameObject goEffect, bool isSameTime)
	{
		yield return new WaitForSeconds(ButtonAppearTime * TapOnTimeParcent * 0.001f);
		
		int index = GetTagAtkIndex(tagNum);
		int charaNum = AtkButtonCharaNums[index];

		tapButton.sprite = SpriteAtkAudienceOn;
        bool isWazaFireable = false;
        if (GetIsArtistChara(charaNum))
		{
            
            isWazaFireable = GetIsWazaFireable(AtkButtonCharaNums[index]);
            if (!isWazaFireable)
            {
                if (IsGuestBoss == false) {
                    tapButton.sprite = SpriteAtkOn;
                } else {
                    if(isSameTime && !IsBossWarningPlay())
                    {
                        tapButton.sprite = SpriteAtkOnSameTimeBoss;
                    }
                    else
                    {
                        tapButton.sprite = SpriteAtkOnBoss;
                    }
                }
            }
            else
            {
                tapButton.sprite = SpriteAtkAppealOn;
            }

        }

		// マーク回転アニメ、キャラ枠アニメ
		Sprite markSprite = IsGuestBoss == false ? SpriteAtkOnMark : SpriteAtkOnMarkBoss;
		AtkButtonControllers[index].StopMarkAnime(markSprite, SpriteAtkAffinityOnMark, SpriteAtkAppealOnMark, isWazaFireable);

		// 黄色いサークル削除
		RemoveAtkButtonOmenList(tagNum);

		yield return new WaitForSeconds(TapOffTime);

        tapButton.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Same timing as TapLight, for attack objects; it also clears the omen when the button lights.
	/// </summary>
	protected IEnumerator AtkObjLight(int tagNum, Image tapButton, GameObject goEffect)
	{
		yield return new WaitForSeconds(ButtonAppearTime * TapOnTimeParcent * 0.001f);

		tapButton.sprite = SpriteAtkObjOn;

		// 黄色いサークル削除
		RemoveAtkButtonOmenList(tagNum);

		yield return new WaitForSeconds(TapOffTime);

		tapButton.sprite = SpriteAtkObjOff;
		tapButton.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Activates the waza overlay and resets both scales at once, so the overlay shows during the
	/// countdown. It then lights the inner button and restores it after TapOffTime.
	/// </summary>
	protected IEnumerator WazaTapLight(Image wazaButton, Image button, GameObject goEffect)
	{
		wazaButton.gameObject.SetActive(true);
		wazaButton.transform.localScale = Vector3.one;
		button.transform.localScale = Vector3.one;

		yield return new WaitForSeconds(ButtonAppearTime * TapOnTimeParcent * 0.001f);

		button.sprite = SpriteWazaOn;

		yield return new WaitForSeconds(TapOffTime);

		button.sprite = SpriteWazaOff;

		wazaButton.transform.localScale = Vector3.one;
	}
}
//---LoadMusicBase---
