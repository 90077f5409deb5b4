/*
 * Scores each tap judgement, turns hits into damage on the artist life gauge or on audience and
 * boss health, runs the boss alert phases, and sends the finished live's result to the server. A
 * Bad goes through SetScoreBad, which resets the combo and removes life; other grades go through
 * SetScoreSuccess, mostly via SetRewardsSuccess, which also drives the player animators. In attack
 * mode, GetHpDamageAttackMode works out a hit's damage and AttackModeScoreOnce applies it to
 * gauges, damage popups, sound and the damage counters. ScoreCounts, ComboCount, ScorePoint and
 * the boss phase in currentBossPlayPart are shared by all of these, and RunSaveLive reads them at
 * the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MasterData;
using UnityEngine;
using UnityEngine.UI;

public abstract partial class MusicGameBase : UseSceneBase {

	#region Score

	// Bad時のスコア
	private void SetScoreBad(TapType tapType,
							 int arrayYoukaiIndex = -1,
							 int arrayAudienceIndex = -1,
                             bool isObject = false){
		// A Bad always breaks the combo, so the score below is worked out with a combo count of 0.
		SetComboCount(0);

		// スコアは0点
		int scoreOnce = CalcController.CalcScore(tapType == TapType.Normal,
		                                         ScoreResult.Bad,
		                                         ComboCount,
		                                         GetSkillEffect(SkillType.ArtistStatusUp));
		// Only a positive score makes a score popup, so a zero result from CalcScore adds nothing.
		if(scoreOnce > 0){
			CreateScoreOnce(scoreOnce);
		}

		// HP計算
		// ダメージは基本固定値
		int hpDamage = 0;
		// A valid artist index means an attack-mode hit. Damage then comes from that artist's
		// defence against the targeted audience member's attack, or against the audience's average
		// attack when no target index is given.
		if (arrayYoukaiIndex >= 0) {
			// Any such hit marks the live as having taken audience damage, which RunSaveLive
			// reports as is_no_audienceyoukai_damage = 0.
			IsAudienceYoukaiDamage = true;
			
			// 一旦元の式のまま
			int attackerDefense = (int)(ArtistYoukaiParameters[arrayYoukaiIndex].Defense() * GetSkillEffect(SkillType.ArtistStatusUp));
			if(arrayAudienceIndex >= 0){
				if(AudienceYoukaiParameters[arrayAudienceIndex] != null) {
					// 2.0 minus the AudienceParamDown effect lowers the attack as that effect
					// grows. For example, an effect of 1.2 scales attack by 0.8.
					int defenderAttack = (int)(AudienceYoukaiParameters[arrayAudienceIndex].Attack() * (2.0f - GetSkillEffect(SkillType.AudienceParamDown)));
					hpDamage = CalcController.CalcEnemyDamageAttackMode(attackerDefense, defenderAttack);
                    //アラーム演出の時はヘイトバルーンに応じて変更
					if (IsGuestBoss && IsBossWarningPlay()) {
                        // During a boss alert, the damage multiplier depends on the artist's panel
                        // colour: entry 0 by default, entry 1 for Pink and entry 2 for Red.
                        float bonus = BossWarningPlayPanelStatusValues[0];
                        var status = GetPanelStatus(arrayYoukaiIndex);
                        if (status == AttackModeDefine.PanelStatus.Pink)
                        {
                            bonus = BossWarningPlayPanelStatusValues[1];
                        }
                        else if (status == AttackModeDefine.PanelStatus.Red)    // 赤
                        {
                            bonus = BossWarningPlayPanelStatusValues[2];
                        }
                        if (isObject)
                        {
                            // A hit from a boss object replaces the panel multiplier with the boss
                            // model's own object-attack factor.
                            bonus = GetBossObjAttackEffect();
                        }
						hpDamage = (int)(hpDamage * bonus);
					}
				}
			}
			else {
				int defenderAttack = (int)(AudienceYoukaiAttackAverage * (2.0f - GetSkillEffect(SkillType.AudienceParamDown)));
				hpDamage = CalcController.CalcEnemyDamageAttackMode(attackerDefense, defenderAttack);
			}
		} else if (!IsSkill(SkillType.HpNotSub)) {
			// 観客の攻撃スキル
			hpDamage = CalcController.CalcDamageRhythmMode();
		}

		// ライフゲージの計算を割合から実数に
		float averageDamage = (float)hpDamage / (float)ArtistYoukaiTotalHP * 100;
		// The gauge is kept as a percentage of total artist HP. For example, 200 damage against a
		// total of 4000 removes 5 points.
		AddHitPointGaugePoint(-averageDamage);
		
		// HPが減った演出を入れる
		if (IsLiveAttackMode()) {
		    DamageBaseController.StartDamageEffect();
		}

		// The Bad is counted after the damage has been applied.
		SetScoreCount(ScoreResult.Bad);
	}
	/// <summary>
	/// An attack-mode Bad is always scored as a Normal tap. It passes the artist, audience and
	/// object details on for the damage calculation.
	/// </summary>
	private void SetScoreBadAttackModeArtist(int arrayYoukaiIndex, int arrayAudienceIndex,bool isObject) {
		SetScoreBad(TapType.Normal,
		            arrayYoukaiIndex,
		            arrayAudienceIndex,
                    isObject);
	}

	/// <summary>
	/// A grade at or below Good breaks the combo only when comboReset is set, and a higher grade
	/// adds one to it. The combo count is updated before scoring because CalcScore uses it.
	/// </summary>
	private void SetScoreSuccess(ScoreResult score,
		                         TapType tapType = TapType.Normal,
		                         float rate = 1.0f,
		                         bool comboReset = true,
								 bool isAddScore = true) {
		// ScorePoint is saved here so that the isAddScore == false path can put it back, dropping
		// any score change made during this call.
		int scoreBeforeSetSuccess = ScorePoint;//1 Combo中Successによるスコアは単独加算しない仕様だったためバックアップ
		if (score <= ScoreResult.Good) {
			if (comboReset) {
				SetComboCount(0);
			}
		}
		else {
			SetComboCount(ComboCount + 1);
		}

		// When the appeal-move flag is set, the appeal-move score is worked out with that flag.
		// The flag is then cleared, so the ordinary score below is always worked out without it.
		if(IsAppealWazaScore){
			AppealWazaScore = CalcController.CalcScore(tapType == TapType.Normal, score, ComboCount, GetSkillEffect( SkillType.ArtistStatusUp), SelectWhellNumber, IsAppealWazaScore);
        }
        IsAppealWazaScore = false;

		// スコアを加算する
		int scoreOnce = CalcController.CalcScore(tapType == TapType.Normal,
		                                         score,
		                                         ComboCount,
		                                         GetSkillEffect(SkillType.ArtistStatusUp),
		                                         SelectWhellNumber,
												 IsAppealWazaScore);

        // The ScoreUp skill scales the score before the per-call rate. With a base of 1000, a
        // ScoreUp of 1.5 and a rate of 0.5, 750 is added.
        scoreOnce =  (int)(scoreOnce * GetSkillEffect(SkillType.ScoreUp));

		if (isAddScore) {
			CreateScoreOnce((int)(scoreOnce * rate));

		    // The grade is counted only when the combo may reset, so calls that pass comboReset ==
		    // false never add to ScoreCounts.
		    if (comboReset) {
				SetScoreCount(score);
		    }
		} else {
		   // With scoring off, any change to ScorePoint made during this call is undone.
		   ScorePoint = scoreBeforeSetSuccess;
		}
	}

	/// <summary>
	/// A simultaneous tap is shown by moving the enum value four places up, so each simultaneous
	/// TapType must sit exactly four values after its single-tap form.
	/// </summary>
	private TapType CheckTapTypeSame(TapType tapType, bool isSameTime) {
		if (isSameTime) {
			tapType = (TapType)((int)tapType + 4);
		}
		return tapType;
	}

	/// <summary>
	/// Turns the combo multiplier into a percentage bonus. A rate of 1.25 gives 25. With no
	/// CalcController the rate stays 0, which gives -100.
	/// </summary>
	private int GetComboHpDamageEffect() {
		float rate = 0;
		if(CalcController != null){
			rate = CalcController.GetComboRate(ComboCount);
		}
		return ((int)(rate * 100) - 100);
	}

	private void AddScorePoint(int scoreOnce) {
		ScorePoint += scoreOnce;
	}

	// ワザフルバーのパーセント取得
	protected float GetAppealWazaInputCountEffect() {
		// The running maximum is kept as a whole number, so 79.9 is recorded as 79. The fractional
		// value is still returned to the caller.
		float percent = AppealWazaTapGaugeController.GetEffectPercent();
		
		//最大値の更新
		if (AppealWazaPercent < (int)percent) {
			AppealWazaPercent = (int)percent;
		}

		return percent;
	}

	/// <summary>
	/// Scores the hit first, so ComboCount already holds the new combo when the animation is chosen
	/// below.
	/// </summary>
	private void SetRewardsSuccess(ScoreResult score, TapType tapType, float rate = 1.0f, bool combReset = true, bool isAddScore = true) {
		SetScoreSuccess(score, tapType, rate, combReset, isAddScore);
		if (player != null) {
			// Combos of 7, 15, 23 and so on (every eighth hit) fire the Action trigger. Every
			// other hit keeps the Play state on.
			if (ComboCount % 8 == 7) {
				player.SetTrigger("Action");
				if (player_gakki != null) {
					player_gakki.SetTrigger("Action");
				}
			}
			else {
				player.SetBool("Play", true);
				if (player_gakki != null) {
					player_gakki.SetBool("Play", true);
				}
			}
		}
	}

	/// <summary>
	/// Applies one attack-mode hit that has already been computed. It fills the artist's gauge,
	/// then, for an audience target, works out affinity, shows the damage number, lowers the
	/// target's gauge and plays hit and affinity sounds.
	/// </summary>
	private void AttackModeScoreOnce(int hpDamage, bool isAppealWaza, bool isAudienceYoukai, int arrayAudienceIndex, int arrayArtistIndex) {
		// Worked out first because the audience gauge below is lowered by a percentage of the
		// target's HP, not by raw damage.
		float damagePercent = GetHpDamagePercent(hpDamage,arrayAudienceIndex);

		//ワザ経由のダメージの場合はゲージを増やさない
		if (!isAppealWaza) {
			AddYoukiGauge(arrayArtistIndex);
		}

		//観客ダメージ処理
		if (isAudienceYoukai) {
			//好み数取得
			int favorite = GetCorrectFavorite(arrayAudienceIndex, arrayArtistIndex);
			// favorite counts matching affinities: preferred instrument, preferred artist and,
			// below, a front-on panel. It therefore runs from 0 to 3, and AddDamageCount reads 2
			// and 3 as big and super hits.
			bool isFavoriteInstrument = IsFavoriteInstrument(arrayAudienceIndex, arrayArtistIndex);
			bool isFavoriteArtist = IsFavoriteArtist(arrayAudienceIndex, arrayArtistIndex);
			
			//パネル補正を有利不利無しで計算
			//最前列はパネル補正プラスが無く不利も無い
			int panelAdjust = GetPanelAdjustIndex(AttackModeControllerList[arrayArtistIndex].GetCurrentPanelPos());
			// The target counts as front-on when the audience member and the artist fall in the
			// same one of the five horizontal panel slots.
			bool isFrontTarget = GetPanelAdjustIndex(AudienceCharacters[arrayAudienceIndex].transform.position) - panelAdjust == 0;
			if (isFrontTarget) {
				favorite++;
			}
			
			if(isAppealWaza){
				ObjectApealWazaTelop.SetAffinitySetting(isFavoriteInstrument, isFavoriteArtist, isFrontTarget, AudienceYoukais[arrayAudienceIndex], DeliveryUserYoukais[arrayArtistIndex]);
				if (IsAppealChanceButton) {
					DrawAppealChanceBouns();
				}
            }

			// Stays at 1.0 here, so the boss popup and the gauge change use the damage unchanged.
			float correctionBoss = 1.0f;
			AttackModeDefine.DamageScoreType damageType = AttackModeDefine.DamageScoreType.Normal;
			if (IsWeakAttacks[arrayArtistIndex]) {
				damageType = AttackModeDefine.DamageScoreType.High;
			}

			AddDamageCount(favorite);
			if (IsGuestBoss) {
				BossController.DrawDamageScore((int)(hpDamage * correctionBoss), damageType, isAppealWaza, favorite, GetBossDamageScoreAdjustPosY(), BossDamageScoreAdjustPosX);
			}
			else {
				StageAudienceYoukais[arrayAudienceIndex].DrawDamageScore(
                                                                        hpDamage,
                                                                        damageType, 
                                                                        isAppealWaza, 
                                                                        favorite, 0, 0);
			}
			// Lowers the targeted audience member's gauge by the damage as a percentage of that
			// member's HP.
			AddAudienceGaugePointOnce(arrayAudienceIndex, damagePercent * correctionBoss);

			//SEを追加
			if (damageType == AttackModeDefine.DamageScoreType.High) {
				SoundManager.Instance.PlaySe(SoundDefine.SeNameAttackModeHit);
			}
			else {
				SoundManager.Instance.PlaySe(SoundDefine.SeNameAttackModeHitLow);
			}

            // Affinity voices play only for ordinary hits with at least one affinity. Appeal-move
            // hits show their affinities on the telop instead.
            if (!isAppealWaza && favorite > 0) {
				if (isFavoriteInstrument) {
                    //voice
                    UserYoukai userYoukai = DeliveryUserYoukais[arrayArtistIndex];
			        Youkai youkai = Database<Youkai>.Get(userYoukai.youkai_id);
                    // The stored instrument slot is clamped to 0–4, so it always indexes one of
                    // the five model IDs below.
                    int nsts = Mathf.Clamp(userYoukai.instrument, 0, 4);
					int[] modelIds = new int[5]{
				        youkai.InstrumentModelId()
						, youkai.InstrumentModelId2()
						, youkai.InstrumentModelId3()
						, youkai.InstrumentModelId4()
						, youkai.InstrumentModelId5()
			        };
			        InstrumentModel instrument = Database<InstrumentModel>.Get(modelIds[nsts]);
                    SoundManager.Instance.PlayTapSe(instrument.SeFileName3());
				} 
                if (isFavoriteArtist) {
					SoundManager.Instance.PlaySe(SeCueNameFavoriteArtistYoukai);
				}
			}
		}

		// The artist's attack is removed from the favourite balloon after each hit, whether or not
		// the target was an audience member.
		FavoriteBalloon.RemoveAttackIndex(arrayArtistIndex);		
	}

	/// <summary>
	/// Fills the shared appeal gauge for one hit. The gain grows with the artist's appeal level:
	/// level 1 gives 1.0, level 3 gives 1.5 and level 5 gives 2.0.
	/// </summary>
	private void AddYoukiGauge(int arrayYoukaiIndex) {
		//かっこよさで増加率変更
		float cool = 1.0f;
		if (arrayYoukaiIndex != ArrayYoukaiIndexNone) {
			// No appeal-level scaling applies when the index is ArrayYoukaiIndexNone.
			cool = (DeliveryUserYoukais[arrayYoukaiIndex].appeal_level - 1) * 0.25f + 1;
		}
		//オロチの折れ幕を広げる
		float orochi = 1.0f;
		// The artist whose model ID matches ArtistYoukaiModelIdOrochi gets an extra factor.
		if (arrayYoukaiIndex != ArrayYoukaiIndexNone && chara_data[arrayYoukaiIndex].YoukaiModelId == ArtistYoukaiModelIdOrochi) {
			orochi = AppealGaugeOrochiAdjust;
		}
		float addPoint = cool * orochi * (AppealGaugePointAdjustA / AppealGaugePointAdjustB);
		float yokiGaugePoint = AppealGaugeCapacityOne * YoukiGaugeCountMax;
		// Turns raw points into percent of the whole gauge. For example, a capacity of 50 per
		// segment and 4 segments gives 200 points, so one point is 0.5 percent.
		float percentPoint = 100 / yokiGaugePoint;
		float bossWarningAppealGaugeAdjust = 1.0f;
		if (IsGuestBoss) {
			// Against a boss, the gauge fills twice as fast during an alert and half as fast at
			// other times.
			bossWarningAppealGaugeAdjust = IsBossWarningPlay() ? 2.0f : 0.5f;
		}

		AddYoukiGaugePoint(addPoint * percentPoint * bossWarningAppealGaugeAdjust);
	}

	/// <summary>
	/// Reads the appeal adjustment constants from master data. They must be set before
	/// GetHpDamageAttackMode scales appeal-move damage with AppealParameterHpDamageAdjust.
	/// </summary>
	private void RestartGetMasterDataConstents() {
		AppealParameterHpDamageAdjust = GameConstantDatabase.ToFloat("APPEAL_PARAMETER_HP_DAMAGE_ADJUST");
		AppealParameterHpUpAdjust = GameConstantDatabase.ToFloat("APPEAL_PARAMETER_HP_UP_ADJUST");
		AppealParameterStatusUpAdjust = GameConstantDatabase.ToFloat("APPEAL_PARAMETER_STATUS_UP_ADJUST");
	}

	// HPダメージの計算
	private int GetHpDamageAttackMode(bool isAppealWaza,
	                                  bool isAudienceYoukai,
	                                  int arrayAudienceIndex,
	                                  int arrayArtistIndex) {
		// A negative artist index falls back to the first artist, so the array reads below stay in
		// range.
		if (arrayArtistIndex < 0) {
			arrayArtistIndex = 0;
		}
		float defenderSkill = 2.0f - GetSkillEffect(SkillType.AudienceParamDown);

		// The front-panel bonus is offered only when the artist is not on the favourite balloon. A
		// favourite artist is instead scaled by the boss favourite table in GetCorrectionBoss.
		bool isFrontPanel = !FavoriteBalloon.GetIsFavorite(arrayArtistIndex) ? AttackModeControllerList[arrayArtistIndex].ActionController.GetIsFrontTarget() : false;

		int hpDamage = CalcController.CalcScoreAttackMode(ComboCount,
	    	                                              ArtistYoukais[arrayArtistIndex].Id(),
	        	                                          ArtistYoukaiParameters[arrayArtistIndex].Performance(),
	        	                                          InstrumentCategory[arrayArtistIndex],
	        	                                          AudienceYoukais[arrayAudienceIndex],
	        	                                          AudienceYoukaiParameters[arrayAudienceIndex],
	        	                                          defenderSkill,
	        	                                          isFrontPanel,
	        	                                          AttackModeControllerList[arrayArtistIndex].GetIsAppealZone());

        
        if (IsGuestBoss) {
            // The boss correction clears the artist's long-press and simultaneous-press flags, so
            // each of those bonuses applies to one damage calculation only.
            float correctionBoss = GetCorrectionBoss(arrayAudienceIndex,arrayArtistIndex);
            hpDamage = (int)(hpDamage * correctionBoss);
		}

		// An appeal move adds damage in proportion to the artist's appeal parameter, the global
		// adjustment and the input gauge. For example, 0.5 × 1.0 × 80% gives 0.4, which raises
		// 1000 damage to 1400.
		if (isAppealWaza) {
			float damageAdjust = ArtistYoukaiAppealParameters[arrayArtistIndex].AttackFunctionParameter() * AppealParameterHpDamageAdjust;
			// The input gauge is read as a percent, so 0.01 turns it into a fraction. The call
			// also updates the recorded peak AppealWazaPercent.
			float inputRate = GetAppealWazaInputCountEffect() * 0.01f;
			damageAdjust *= inputRate;

			//現在、ダメージだけは計算体系が違うので別に乗算
			if (IsAppealChanceButton) {
				damageAdjust *= AppealChanceDamageEffect;
			}

			hpDamage += (int)(hpDamage * damageAdjust);
		}

		return hpDamage;
	}

	/// <summary>
	/// 弱点攻撃かを調べる
	/// トマトボール50%成功済みのトマト妖怪、もしくはぼんぼりの三人娘に全ての妖怪の攻撃が当たったらフラグを立てる
	/// </summary>
	private void SetIsWeakAttack( int youkaiID, bool isWeak = false ) {

		// Only the first delivered youkai with a matching ID is flagged. The loop stops there.
		for( int users = 0; users < DeliveryUserYoukais.Length; users++) {
			if( DeliveryUserYoukais[users].youkai_id == youkaiID ) {
				IsWeakAttacks[users] = isWeak;
                break;
			}
		}

	}

    //ボス時の補正
    private float GetCorrectionBoss(int arrayAudienceIndex,int arrayArtistIndex)
    {
        // Multipliers are combined by multiplication: a long press and a simultaneous press on the
        // same hit give 1.2 × 1.2 = 1.44 before any favourite bonus.
        float finalCorrection = 1.0f;
        //ロングは常に1.2倍
        if (AttackModeControllerList[arrayArtistIndex].IsLongButton)
        {
            finalCorrection *= 1.2f;
            // The flag is cleared once it has been applied, so the next hit does not get the
            // long-press bonus unless the flag is set again.
            AttackModeControllerList[arrayArtistIndex].IsLongButton = false;
        }
            
        //同時押しは常に1.2倍
        if (AttackModeControllerList[arrayArtistIndex].IsSameButton)
        {
            finalCorrection *= 1.2f;
            AttackModeControllerList[arrayArtistIndex].IsSameButton = false;
        }

        // Picks 0, 1 or 2 by how far the artist's panel is from centre. That value indexes
        // PanelAdjustBossFavoriteValues.
        int index = GetPanelAdjustIndexBoss(arrayArtistIndex);

        //好みボーナスがかかってたら適合する数値を乗算
        //非好みはQuestツマミ算出分のバルーンボーナスの値で除算済み
        if (FavoriteBalloon.GetIsFavorite(arrayArtistIndex))
        {
            finalCorrection *= PanelAdjustBossFavoriteValues[index];
        }

        return finalCorrection;
    }

    //ボスは補正値計算用に表示の方向を計算する
    private int GetPanelAdjustIndexBoss(int charaNum)
    {
        // Slots are symmetric around x = 0: |x| at or past PanelCheckThird gives 0, |x| at or past
        // PanelCheckSecond gives 1, and anything nearer the centre gives 2. This relies on
        // PanelCheckThird being larger than PanelCheckSecond.
        int pos = 2;

        Vector2 testPos = AttackModeControllerList[charaNum].GetCurrentPanelPos();
        if (-PanelCheckThird >= testPos.x || testPos.x >= PanelCheckThird)
        {
            pos = 0;
        }
        else if (-PanelCheckSecond >= testPos.x || testPos.x >= PanelCheckSecond) 
        {
            pos = 1;
        }

        return pos;
    }

	// ダメージ%を計算
	private float GetHpDamagePercent(int hpDamage, int arrayAudienceIndex) {
		// An empty parameter slot gives 0 percent rather than a division by HP.
		float hpPercent = 0;
		if (AudienceYoukaiParameters[arrayAudienceIndex] != null) {
			// For example, 150 damage to an audience member with 600 HP gives 25 percent.
			hpPercent = (float)hpDamage / (float)AudienceYoukaiParameters[arrayAudienceIndex].Hp() * 100.0f;
		}
		return hpPercent;
	}

	// パネル調整値を取得
	private int GetPanelAdjustIndex(Vector2 position) {
		// Unlike the boss version, this keeps the sign and gives five slots from right to left: 0
		// and 1 on the positive side, 2 in the centre, 3 and 4 on the negative side.
		int adjustIndex = 2;
		if (position.x >= PanelCheckThird) {
			return 0;
		}
		if (position.x <= -PanelCheckThird) {
			return 4;
		}
		if (position.x >= PanelCheckSecond) {
			return 1;
		}
		if (position.x <= -PanelCheckSecond) {
			return 3;
		}
		return adjustIndex;
	}

	/// <summary>
	/// 好み補正数を取得
	/// </summary>
	public int GetCorrectFavorite(int arrayAudienceIndex, int arrayArtistIndex) {
		// 好み補正
		int favorite = 0;
		// Gives 0, 1 or 2. AttackModeScoreOnce may add one more for a front-on target.
		if (IsFavoriteInstrument(arrayAudienceIndex, arrayArtistIndex)) {
			favorite++;
		}
		if (IsFavoriteArtist(arrayAudienceIndex, arrayArtistIndex)) {
			favorite++;
		}
		return favorite;
	}
	private bool IsFavoriteInstrument(int arrayAudienceIndex, int arrayArtistIndex) {
		return (AudienceYoukais[arrayAudienceIndex].FavoriteInstrument1() == InstrumentCategory[arrayArtistIndex]);
	}
	private bool IsFavoriteArtist(int arrayAudienceIndex, int arrayArtistIndex) {
		bool flag = false;
		// The artist matches if it is any of the audience member's three favourite youkai. The
		// first match is enough.
		if (AudienceYoukais[arrayAudienceIndex].FavoriteYoukai1() == chara_data[arrayArtistIndex].YoukaiID) {
			flag = true;
		}
		else if (AudienceYoukais[arrayAudienceIndex].FavoriteYoukai2() == chara_data[arrayArtistIndex].YoukaiID) {
			flag = true;
		}
		else if (AudienceYoukais[arrayAudienceIndex].FavoriteYoukai3() == chara_data[arrayArtistIndex].YoukaiID) {
			flag = true;
		}
		return flag;
	}

	protected void RestartScoreCount() {
		// Clears every grade counter at the start of a live.
		for (int i = 0; i < ScoreCounts.Length; ++i) {
			ScoreCounts[i] = 0;
		}
	}
	private void SetScoreCount(ScoreResult score) {
		// Only grades from Bad to Perfect are counted. Other values only log a warning.
		if ((ScoreResult.Bad <= score) && (score <= ScoreResult.Perfect)) {
			// The grade's enum value is used directly as the array index.
			ScoreCounts[(int)score]++;
		}
		else {
			Debug.LogWarning("Invalid Score=" + score);
		}
	}
	private int GetScoreCountNotBad() {
		// Adds the Good, Great and Perfect counts, leaving out index 0, which holds Bad.
		return (ScoreCounts[1] + ScoreCounts[2] + ScoreCounts[3]);
	}
	protected int[] GetScoreCounts() {
		List<int> counts = new List<int>();
		// Lists the counts in reverse, from Perfect down to Bad. Index 3 of the result is
		// therefore the Bad count, which is_no_miss reads.
		for (int i = 3; i >= 0; --i) {
			counts.Add(ScoreCounts[i]);
		}
		return counts.ToArray();
	}
	protected int GetScoreCountTotal() {
		int count = 0;
		for (int i = 0; i < ScoreCounts.Length; ++i) {
			count += ScoreCounts[i];
		}
		return count;
	}
	/// <summary>
	/// Grades the live as Ng, Normal or Ok by a weighted count. ScoreCounts is weighted in place
	/// and then restored.
	/// </summary>
	protected ScoreCountResult GetScoreCountResult() {
		// Copies the four raw counts so they can be restored once the weighted total has been
		// read.
		int[] debug = new int[]{ScoreCounts[0],ScoreCounts[1],ScoreCounts[2],ScoreCounts[3]};
		ScoreCountResult result = ScoreCountResult.Normal;
		int total = GetScoreCountTotal();
		// Integer division: a total of 99 hits gives a threshold of 49.
		total = total / 2;
		// Weights each grade before comparing with half the hit total: Bad counts -2, Good -1,
		// Great +1 and Perfect +2. For example, 10 Bad, 20 Good, 30 Great and 40 Perfect give a
		// total of 100 and a threshold of 50. The weighted sum is -20 - 20 + 30 + 80 = 70, which
		// is above 50, so the result is Ok.
		ScoreCounts[(int)ScoreResult.Bad] = ScoreCounts[(int)ScoreResult.Bad] * -2;
		ScoreCounts[(int)ScoreResult.Good] = ScoreCounts[(int)ScoreResult.Good] * -1;
		ScoreCounts[(int)ScoreResult.Perfect] = ScoreCounts[(int)ScoreResult.Perfect] * 2;
		var afterTotal = GetScoreCountTotal();
		// The result is Ng below minus the threshold, Ok above it, and Normal when the sum equals
		// either bound or lies between them.
		if (afterTotal < -total) {
			result = ScoreCountResult.Ng;
		}
		else if (afterTotal > total) {
			result = ScoreCountResult.Ok;
		}
		// Puts the unweighted counts back, so later readers such as GetScoreCounts see real
		// numbers.
		ScoreCounts = debug;//クリアかどうかの判定を渡しても下のところではもとに戻して渡している？←ころころスコア見れるように
		return result;
	}

	/// <summary>
	/// ライブ結果保存処理
	/// </summary>
	/// <returns>The save live.</returns>
	public IEnumerator RunSaveLive() {
		// The IsSaveLive flag makes repeated starts of this coroutine return at once until a
		// failed send clears it.
		if (IsSaveLive) {
			yield break;
        }
        IsSaveLive = true;

		//連打対策
		TapCatch.SetActive(false);

		// Builds the save request from the live's state, then sends it with retry on connection
		// errors. On success, the reply updates the cached user data, the previous best values and
		// the reward lists.
		MessageQuestSaveLive.MessageSendData sendData = new MessageQuestSaveLive.MessageSendData();

		sendData.stage_id = CurrentStageID;
		sendData.transaction_id = TransactionID;
		sendData.music_mode = (int)AttackModeState;

		// The same music score record gives the ID sent here and the key used below to read the
		// previous best result.
		MasterData.MusicScore musicScoreData = MusicScoreDatabase.GetMusicIDAndDifficulty(CurrentBgmNumber, CurrentDifficulty);
		sendData.music_score_id = musicScoreData.Id();
		sendData.result = IsGameClear() ? 1 : 0; // 成功判定フラグ ※ボスライフ0 or 時間切れ = true      0:失敗 or 1:成功 ★ボスがいないステージの場合は時間切れの成否で判定
		//ワザ情報
		sendData.appeal_count = AppealWazaCount;
		sendData.appeal_power = AppealWazaPercent;
		//ライフ情報
		sendData.is_full_hp = HitPoint >= 100 ? 1 : 0;
		//コンボ情報
		sendData.is_full_combo = ComboFull ? 1 : 0;
		//見せ場等
		sendData.achievements = new Achievement(ScorePoint, ComboCountMax, Convert.ToInt32(ComboFull), GetScoreCounts());

		List<int> idList = new List<int>();
		if (!IsLiveAttackMode()) {
			foreach(UserYoukai userYoukai in DeliveryUserYoukais) {
				idList.Add(userYoukai.id);
			}
		}
		else {
			//アタックモードの場合、アタック順で保存する
			idList.Add(DeliveryUserYoukais[4].id);
			idList.Add(DeliveryUserYoukais[3].id);
			idList.Add(DeliveryUserYoukais[2].id);
			idList.Add(DeliveryUserYoukais[1].id);
			idList.Add(DeliveryUserYoukais[0].id);
		}
		sendData.user_youkai_ids = idList.ToArray();
		sendData.audience_youkai_ids = DeliveryAudienceYoukaiIds;
		sendData.audience_youkai_levels = DeliveryAudienceYoukaiLevels;//レベルがそもそも観客にはMasterDataから貰うフィールドがない？
		List<int> hpList = new List<int>();
		if (DeliveryAudienceYoukaiIds != null) {
			for (int audience = 0; audience < DeliveryAudienceYoukaiIds.Length; audience++) {
				// The loop stops at the shortest of the ID, level and remaining-gauge arrays.
				if (audience >= DeliveryAudienceYoukaiLevels.Length || audience >= AudiencePoint.Length) {
					break;
				}
				// Slots with no audience member (ID zero or below) are skipped, so hpList can be
				// shorter than the ID array.
				if(DeliveryAudienceYoukaiIds[audience] <= 0) {
					continue;
				}
				MasterData.AudienceYoukaiParameter audienceYoukaiParameter = AudienceYoukaiParameterDatabase.GetYoukaiIdAndLevel(DeliveryAudienceYoukaiIds[audience], DeliveryAudienceYoukaiLevels[audience]);
				float remainingHP = AudiencePoint[audience] > 0 ? AudiencePoint[audience] : 0;
				// AudiencePoint holds remaining health in percent, and negative values count as 0.
				// For example, 800 max HP at 25 percent reports 200.
				int hp = (int)(audienceYoukaiParameter.Hp() * (remainingHP / 100));
				hpList.Add(hp);
			}
		}
		sendData.audience_youkai_after_hps = hpList.ToArray();
		sendData.drop_item_ids = DeliveryDropItemIds;
		sendData.remaining_hp = (int)HitPoint;
		sendData.is_no_audienceyoukai_damage = IsAudienceYoukaiDamage ? 0 : 1;    // 観客妖怪1体でもダメージ与えた = false	0:パーフェクト or 1:マイナス
		//スーパーダメージ回数
		sendData.super_damage_count = SuperDamageCount;
		//ノーミスフラグ
		sendData.is_no_miss = GetScoreCounts()[3] > 0 ? 0 : 1;
		//ノー横フリック
		sendData.is_no_horizontal_filck = IsHorizontalFlicked ? 0 : 1;
		//ノー必殺技
		sendData.is_no_appeal_skill = IsUsedAppealSkill ? 0 : 1;
		//ビッグダメージ回数
		sendData.big_damage_count = BigDamageCount;

		MessageQuestSaveLive msg = new MessageQuestSaveLive(sendData, null);
		msg.IsRetryWithConnectionError = true;
		yield return StartCoroutine(msg.Send());
		if (!msg.IsSuccess) {
            FatalError.ReportBreak(GameErrorCode.LiveSaveResultFailed, "ライブ開始失敗");
			//メニュー側に進むと進行できなくなるのでリトライになるが次回起動時に進行する可能性あり
			IsSaveLive = false;
			IsSaveLiveEnd = true;
		}
		else {
			// The reply is applied in a fixed order. The previous best is read after the music
			// score update but before UpdateUserMusicResult applies this live's result.
			MessageQuestSaveLive.MessageReceiveData receiveData = msg.ReceiveData as MessageQuestSaveLive.MessageReceiveData;
			UserDataManager.Instance.SetUserData(receiveData.user, msg.ServerTime);
			UserDataManager.Instance.UpdateUserItems(receiveData.user_items);
			UserDataManager.Instance.UpdateUserYoukais(receiveData.user_youkais);
			UserDataManager.Instance.UpdateUserMedals(receiveData.user_medals);

			UserDataManager.Instance.UpdateUserMedalAlbumSection(receiveData.user_medals);

			UserDataManager.Instance.UpdateUserMusics(receiveData.user_musics);
			UserDataManager.Instance.UpdateUserMusicScores(receiveData.user_music_scores);
			UserDataManager.Instance.UpdateUserDeliveryItems(receiveData.user_delivery_items);
			UserDataManager.Instance.UpdateUserAreas(receiveData.user_areas);
			UserDataManager.Instance.UpdateUserStages(receiveData.user_stages);
			// With no stored result for this score, the previous best score and combo are taken as
			// 0.
			if (UserDataManager.Instance.GetUserMusicResult(musicScoreData.Id()) != null) {
				OldHighScore = UserDataManager.Instance.GetUserMusicResult(musicScoreData.Id()).high_score;
				OldMaxCombo = UserDataManager.Instance.GetUserMusicResult(musicScoreData.Id()).max_combo;
			}
			else {
    			OldHighScore = 0;
    			OldMaxCombo = 0;
			}
			// MUSIC RESULTは通常ライブのみ
			if (AttackModeState == AttackModeStateType.LiveNormal) {
				UserDataManager.Instance.UpdateUserMusicResult(receiveData.user_music_result);
				UserDataManager.Instance.Save(); // サーバキャッシュ対策
			}

			MedalItems = receiveData.medal_items;
			DropItems = receiveData.drop_items;
			AchieveItems = receiveData.achieve_items;
			IsSaveLiveEnd = true;
		}
		// Taps are turned back on after both success and failure.
		TapCatch.SetActive(true);

		yield break;
	}

	/// <summary>
	/// ダメージ回数の加算
	/// </summary>
	private void AddDamageCount(int affinityLevel) {
		// Only affinity levels 2 and 3 are counted. A level-3 hit adds to both the super and the
		// big counters, and lower levels add nothing.
		switch (affinityLevel) {
			case 3:
				SuperDamageCount ++;
				BigDamageCount ++;
				break;
			case 2:
				BigDamageCount ++;
				break;
		}
	}

	/// <summary>
	/// アタックモード状態設定
	/// </summary>
	private void SetAttackModeState(AttackModeStateType type) {
		AttackModeState = type;
	}
		
	/// <summary>
	/// リズムゲーム中？
	/// </summary>
	/// <returns>True リズムゲーム中 / False それ以外</returns>
	internal bool IsLiveNormal() {
		// The None state counts as a normal rhythm live as well as LiveNormal.
		return (AttackModeState == AttackModeStateType.None || AttackModeState == AttackModeStateType.LiveNormal);
	}

	/// <summary>
	/// アタックモードゲーム中？
	/// </summary>
	/// <returns>True アタックモードゲーム中 / False それ以外</returns>
	internal bool IsLiveAttackMode() {
		return (AttackModeState == AttackModeStateType.LiveAttackMode);
	}

	/// <summary>
	/// アタックモード状態と引数の値が一致しているかチェックする
	/// </summary>
	/// <param name="type">アタックモードステート</param>
	/// <returns>true : 等しい , false : 等しくない</returns>
	internal bool CheckAttackModeState(AttackModeStateType type) {
		return (AttackModeState == type);
	}

	/// <summary>
	/// ALL妖怪必殺技用リスト初期化
	/// </summary>
	private void InitApealWazaTelop() {
		if (IsLiveAttackMode()) {
			// Telop icons are loaded only in attack mode.
			ObjectApealWazaTelop.LoadIcons(AudienceYoukais, DeliveryUserYoukais);
		}
	}

    //ボスのモデルID設定（演出やエフェクトの参照に使う）
    private void SetBossModelId()
    {
        // The first audience slot is taken as the boss. Its entry gives the attack model ID used
        // by the boss effect, object and sound lookups.
        AudienceYoukai bossInfo = Database<AudienceYoukai>.Get(DeliveryAudienceYoukaiIds[0]);
        BossModelId = bossInfo.BossAttackModelId();
    }

    //ボスのモデルID取得（呼び出し用）
    protected int GetBossModelId()
    {
        return BossModelId;
    }

    private float GetBossObjAttackEffect()
    {
        // Bosses that are not listed keep a neutral 1.0 multiplier for object hits.
        float bonus = 1.0f;
        int modelId = GetBossModelId();
        if (modelId == ModelIdYamelinjasensei)   // ゆーめらん
        {
            bonus = YamelinjasenseiObjAttack;
        }
        else if (modelId == ModelIdKabukiroid)   // プロトカブキロイド
        {
            bonus = KabukiroidObjAttack;
        }
        else if (modelId == ModelIdPrisonbreaker)   // ドットロイド
        {
            bonus = PrisonbreakerObjAttack;
        }
        else if (modelId == ModelIdKusoyumemigachino)   // クソミソ
        {
            bonus = KusoyumemigachinoObjAttack;
        }
        return bonus;
    }

    private string GetBossSeFileName()
    {
        // Only the two listed boss models get a voice cue name. Any other model returns the
        // initial value.
        var name = "";
        int modelId = GetBossModelId();
        if (modelId == ModelIdPrisonbreaker)    // ドットロイド
        {
            name = "external_InGame_Voice_MEM_x471000";
        }
        else if (modelId == ModelIdKusoyumemigachino)
        {
            name = "external_InGame_Voice_MEM_x701000";
        }
        return name;
    }

    //アラーム演出のテスト用関数
    private void BossWarnignPlayEffectTest()
    {
        AddAudienceGaugePointOnce(0, -MosomonmonHpUpBoss);

        return;
    }

    //ボスが増えたら設定する
    //ボスの配置
    //ボスに必要追加物
    //initialize等々
    private void RestartSettingBoss()
    {
        //ボス
        if (IsGuestBoss)
        {
            // Balloon setup and prefab loading run only for a guest boss. SetBossModelId must run
            // first, because LoadBossObjectPrefabs reads the model ID.
            StartCoroutine(FavoriteBalloon.Init(UserYoukaiIds));
            LoadBossObjectPrefabs();
        }
    }

    //実弾系ボスのプレハブの読み込み
    private void LoadBossObjectPrefabs()
    {
        // Chooses which object prefabs to preload for the boss model. Some bosses need none, and
        // others need several types.
        int modelId = GetBossModelId();
        if (modelId == ModelIdMitsumatanozuchi)  //みつまた
        {
            return; //実体なし
        }
        else if (modelId == ModelIdDaikokaisencho) //だいこかい                  
        {
            LoadBossObjectPrefab(BossObjectType.Barrel);
            return;
        }
        else if (modelId == ModelIdYamelinjasensei) //ゆーめらん                  
        {
            return; //実体なし
        }
        else if (modelId == ModelIdMosomonmon) //もそもも
        {
            LoadBossObjectPrefab(BossObjectType.Food);
            return;
        }
        else if (modelId == ModelIdKabukiroid) //プロトカブキロイド                  
        {
            return; //実体なし
        }
        else if (modelId == ModelIdGalactalian) //ギャラクトリアン
        {
            LoadBossObjectPrefab(BossObjectType.Junk);
            return;
        }
        else if (modelId == ModelIdPrisonbreaker) //ドットロイド
        {
            LoadBossObjectPrefab(BossObjectType.Dynamaite);
            LoadBossObjectPrefab(BossObjectType.HpItem);
            LoadBossObjectPrefab(BossObjectType.AppealItem);
            return;
        }
		else if (modelId == ModelIdGogogogodfather) //ゴッドファーザー
		{
			LoadBossObjectPrefab(BossObjectType.DynamaiteGoGoGo);
			return;
		}
        else if (modelId == ModelIdKusoyumemigachino) //クソミソ
        {
            LoadBossObjectPrefab(BossObjectType.Pyramid);
            LoadBossObjectPrefab(BossObjectType.Dynamaite);
            LoadBossObjectPrefab(BossObjectType.HpItem);
            LoadBossObjectPrefab(BossObjectType.AppealItem);
            return;
        }
    }

    //指定した実弾系ボスの読み込み
    private void LoadBossObjectPrefab(BossObjectType objType)
    {
        // The prefab is created once and stored in the slot for its type, then hidden until the
        // boss uses it.
        BossObjects[(int)objType] = Instantiate(Resources.Load(BossObjectPath[(int)objType], typeof(GameObject))) as GameObject;
        BossObjects[(int)objType].SetActive(false);
    }
    
    private void RestartBossPlay()
    {
        // Each restart returns the boss to its normal phase, then rebuilds the panel colour table
        // and alert checks before resetting the appeal chance banner.
        currentBossPlayPart = BossPlayPart.Normal;
        //妖怪床の色テーブルを設定
        SetPanelStatusValue();
        CheckWarningPlayAttackAll();

        RestartAppealChance();
        return;
    }

    /// <summary>
    /// Enters the alert phase. Buttons are disabled, the balloon and appeal zone are hidden, and
    /// each artist's panel position is saved before it moves to its alert position.
    /// </summary>
    private void SetWarningPlayStart(int startTime, int eventEnd, int xPos, int yPos)
    {
        currentBossPlayPart = BossPlayPart.WarningPlay;

        ClearWarningPlayButtonCount();
        
        AlertStartPanel.SetActive(true);
        AppealZoneAnimator.gameObject.SetActive(false);

        FavoriteBalloon.CloseBalloon();

        //SE
        StartCoroutine(PlaySeRepeat(SoundDefine.SeNameAlertPlayStart, AlertStartSePlayCnt, AlertStartSeIntervalTime));

        BossController.StartAlert();

        for (int users = 0; users < AttackModeControllerList.Length; users++)
        {
            // The position must be saved before the move, because SetWarningPlayEnd restores it
            // with SetPrevAlertPanelPos.
            AttackModeControllerList[users].SavePrevAlertPanelPos();
            AttackModeControllerList[users].SetAlertStartPanelPos();
        }

        SetAlertAreaChange( true, false, eventEnd ,xPos,yPos);

        //床移動の危険があるので現在のボタンリストを消しておく
        RemoveCurrentButtonListForce();
    }

    //現在が警告演出かを確認
    private bool IsBossWarningPlay()
    {
        return (currentBossPlayPart == BossPlayPart.WarningPlay);
    }

    /// <summary>
    /// Leaves the alert phase by undoing what SetWarningPlayStart changed: panels go back to their
    /// saved positions, the appeal zone and balloon return, the alert area is hidden and the boss
    /// HP increase is applied. The appeal chance banner follows.
    /// </summary>
    private void SetWarningPlayEnd()
    {
        currentBossPlayPart = BossPlayPart.Normal;
        AlertStartPanel.SetActive(false);
        AppealZoneAnimator.gameObject.SetActive(true);

        for (int users = 0; users < AttackModeControllerList.Length; users++)
        {
            AttackModeControllerList[users].SetPrevAlertPanelPos();
        }

        BossController.EndAlertPlay();

        FavoriteBalloon.DispBalloon();

        SetActiveFalseAlertArea();

        SetWarningPlayBossHpUp();

        StartCoroutine(CoDrawAppealChanceMessage());

        return;
    }

	/// <summary>
	/// アピールチャンスバナーの表示切替
	/// </summary>
	private void SetActiveAppealChanceMessage(bool isActive) {
		// A missing banner object is skipped without error.
		if (AppealChanceMessage != null) {
			AppealChanceMessage.SetActive(isActive);
		}
	}

    /// <summary>
    /// アピールチャンスバナー、バルーンスターの表示を再起動
    /// シーン起動で呼ばれる
    /// </summary>
    private void RestartAppealChance()
    {
		SetActiveAppealChanceMessage(false);
        return;
    }

    private void SetAppealChanceList()
    {
        return;
    }

    /// <summary>
    /// アピールチャンスメッセージを描画する
    /// </summary>
    private IEnumerator CoDrawAppealChanceMessage()
    {
        //チャンス使者を取得
        AppealChanceCharaNum = GetAppealChanceListCharaNum();

		//アピールチャンスが表示可能状態なら
		if( AppealChanceCharaNum > -1 ) {
			SetActiveAppealChanceMessage(true);
			PlaySe(SoundDefine.SeNameAppealChanceBouns);
			yield return new WaitForSeconds(5);
			SetActiveAppealChanceMessage(false);
		}
    }

	/// <summary>
	/// アピールチャンスリストからアピールチャンスキャラを取得
	/// </summary>
	/// <returns>チャンス妖怪の配列番号</returns>
	private int GetAppealChanceListCharaNum() {
		// Returns -1 when no character is listed or none of them can fire.
		int num = -1;

		//チャンス妖怪が配置されていたらチャンス使用
		if (AppealChanceList.Count > 0) {
			List<int> can = new List<int>();
			for (int i = 0; i < AppealChanceList.Count; i++) {
				if (IsWazaFireable(AppealChanceList[i])) {
					can.Add(AppealChanceList[i]);
				}
			}
			//技が起動する条件を満たしている場合
			if (can.Count > 0) {
				//攻撃力が最も高いキャラを優先して選択
				int maxIndex = 0;
				int maxAttack = -1;
				for (int i = 0; i < can.Count; i++) {
					// Ranks candidates by appeal-move damage against audience slot 0. Each call
					// also runs the boss correction, which clears that artist's long-press and
					// simultaneous-press flags, and updates the peak appeal percent.
					int attack = GetHpDamageAttackMode(true, false, 0, can[i]);
					// A strict comparison keeps the earliest candidate on ties.
					if (attack > maxAttack) {
						maxIndex = i;
						maxAttack = attack;
					}
				}
				num = can[maxIndex];
			}
		}
		return num;
	}

	/// <summary>
	/// アピールチャンスキャラが倒されたらアピールチャンスリストから削除
	/// </summary>
	protected void EndAppealChanceCharaNum(int charaNum, bool isFiring) {
		// Acts only on the current chance character. It is taken off the list only if its move
		// fired, but the current choice and the chance button are always cleared.
		if (AppealChanceCharaNum == charaNum) {
			if (isFiring) {
				AppealChanceList.Remove(AppealChanceCharaNum);
			}

			AppealChanceCharaNum = -1;
			IsAppealChanceButton = false;
		}
	}

    private void SetAlertAreaChange(bool isFirst, bool isAreaChange, int eventEnd, int xPos, int yPos)
    {
        // Counts the alert first, then sets up the panels and the area, then starts the coroutine
        // that applies the change.
        SetWarningPlayCount(isFirst);

        //警告カウントに応じて個別でデータを設定
        //実弾出現後の処理
        BossController.SetActionChangePanel();

        //エリア変更をしたように前情報にだけ書き込んでおく
        SetWarningPlayAreaButtonCount(isAreaChange);

        //パターンによって妖怪の位置のパネル情報を変更
        ResetWarningPlayCharaTable((WarningPlayType)eventEnd, (WarningPlayType)xPos);

        StartCoroutine(CoSetAlertAreaChange(isFirst, (AttackPatternKusoyumemigachino)yPos));
    }

    //アラームの開始回数をカウント
    private void SetWarningPlayCount(bool isFirst)
    {
        // A first alert adds to WarningPlayCount and starts the pattern count again at 0. The
        // increment below then makes it 1, and each later area change adds one more.
        if (isFirst)
        {
            //初回アラーム攻撃の時にムソミソのアピールチャンスリストを初期化
            if (WarningPlayCount <= 0)
            {
                //全アラーム漏れ保存エリアクリア
                SetAppealChanceList();
            }

            WarningPlayCount++;
            WarningPatternCount = 0;
        }

        WarningPatternCount++;
    }

	#endregion

}
