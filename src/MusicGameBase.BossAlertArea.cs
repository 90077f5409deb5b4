/*
 * Sets up and scores the boss "warning play" on the 5-line by 3-row alert area. First,
 * SetWarningPlayAreaButtonCount counts the attack and attack-object notes up to the next
 * area-change tag. Next, ResetWarningPlayCharaTable orders the characters and lines. Then a
 * per-boss SetAlertAreaChange method marks panels red or deploys boss objects, using those counts
 * and tables. The tables and counters are shared fields, so the count and table resets must run
 * before the area is set. During play, SetTapScoreBoss and CheckBossAreaChange either pass each
 * tap to the boss at once or gather the taps and send them together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public abstract partial class MusicGameBase : UseSceneBase
{
	/// <summary>
	/// Resets the per-area counters and the gathered boss tap lists, then walks MusicScoreListAtk
	/// forward from MusicScoreCounter. Attack notes are added to AtkButtonCountTotal and
	/// attack-object notes to AtkObjButtonCountTotal, until a warning-end or area-change tag is
	/// reached. Later steps read both totals to decide how many panels turn red and how many
	/// objects are placed.
	/// </summary>
	private void SetWarningPlayAreaButtonCount(bool isAreaChange)
	{
		this.AtkButtonCount = 0;
		this.AtkButtonCountTotal = 0;
		this.AtkObjButtonCountTotal = 0;
		this.BossScoreResults.Clear();
		this.BosscharaNums.Clear();
		this.BossAlertAreaValues.Clear();
		int scoreIndex = this.MusicScoreCounter;
		// On a plain start, notes close enough to be shown already are skipped, so only notes past
		// the look-ahead window are counted. An area change counts from the counter itself.
		if (!isAreaChange)
		{
			// The look-ahead is in milliseconds. For example, ButtonAppearTime 1500,
			// ButtonOmenTime 500 and TagExeSkipTimer 0.25 give 1500 + 500 + 250 = 2250. At a BGM
			// time of 10000, every note before 12250 is skipped.
			int lookAheadTime = (int)this.ButtonAppearTime + Singleton<GameManager>.Instance.ButtonOmenTime + Mathf.RoundToInt(this.TagExeSkipTimer * 1000f);
			int timeLimit = (int)this.GetBgmTimeThis() + lookAheadTime;
			while (this.MusicScoreListAtk[scoreIndex].EventTime < timeLimit)
			{
				scoreIndex++;
			}
		}
		int offset = 0;
		// A TagAreaChange note at the current counter would end the scan below at once, so it is stepped over
		// and the count starts at the note after it.
		if (this.MusicScoreListAtk[this.MusicScoreCounter].nTag == (int)MusicDataTag.TagAreaChange)
		{
			offset = 1;
		}
		while (this.MusicScoreListAtk.Count > scoreIndex + offset)
		{
			int tag = this.MusicScoreListAtk[scoreIndex + offset].nTag;
			// TagWarningPlayEnd and TagAreaChange mark the next area change, and counting stops there. If no such tag
			// follows, AreaChangeTime keeps its earlier value.
			if (tag == (int)MusicDataTag.TagWarningPlayEnd || tag == (int)MusicDataTag.TagAreaChange)
			{
				// AreaChangeTime is set slightly ahead of the tag by AreaChangeSubTime.
				// CheckBossAreaChange compares it with the BGM time.
				this.AreaChangeTime = this.MusicScoreListAtk[scoreIndex + offset].EventTime - this.AreaChangeSubTime;
				break;
			}
			if (this.IsTagButton(tag))
			{
				if (this.IsTagAtk(tag))
				{
					this.AtkButtonCountTotal++;
				}
				else if (this.IsTagAtkObj(tag))
				{
					this.AtkObjButtonCountTotal++;
				}
				else
				{
					// Only a button tag that is neither an attack nor an attack-object tag gets
					// here. It is logged and not counted.
					Debug.LogWarning("Invalid Button tag = " + tag);
				}
			}
			offset++;
		}
	}

	/// <summary>
	/// Fills WarningPlayCharaTable, where entry n is the character standing on line n, and stores
	/// the warning types. Right keeps the lines left to right, Left reverses them, and any other
	/// type shuffles them. The SetAlertAreaChange methods walk this table from index 0, so its
	/// order decides which characters get red panels when AtkButtonCountTotal is below five.
	/// </summary>
	private void ResetWarningPlayCharaTable(MusicGameBase.WarningPlayType type, MusicGameBase.WarningPlayType objType)
	{
		this.CurrentWarningPlayType = type;
		this.CurrentWarningPlayTypeObj = objType;
		for (int i = 0; i < this.WarningPlayCharaTable.Length; i++)
		{
			Vector2 currentPanelPos = this.AttackModeControllerList[i].GetCurrentPanelPos();
			// Panel x plus 2 gives the line index. For example, a character at x = -2 is written
			// to entry 0.
			this.WarningPlayCharaTable[(int)currentPanelPos.x + 2] = i;
		}
		if (this.CurrentWarningPlayType == MusicGameBase.WarningPlayType.Right)
		{
		}
		else if (this.CurrentWarningPlayType == MusicGameBase.WarningPlayType.Left)
		{
			// Swapping 0 with 4 and 1 with 3 reverses the five entries. The middle entry, 2, stays
			// where it is.
			int num = this.WarningPlayCharaTable[0];
			this.WarningPlayCharaTable[0] = this.WarningPlayCharaTable[4];
			this.WarningPlayCharaTable[4] = num;
			num = this.WarningPlayCharaTable[1];
			this.WarningPlayCharaTable[1] = this.WarningPlayCharaTable[3];
			this.WarningPlayCharaTable[3] = num;
		}
		else
		{
			this.WarningPlayCharaTable = this.Shuffle(this.WarningPlayCharaTable);
		}
		this.WarningPlayCharaIndex = 0;
		// The object table always restarts from 0..4 before being reordered. It sets the order in
		// which SetAtkObjToEmptyPanel tries lines for objects.
		this.WarningPlayObjTable = new int[]
		{
			0,
			1,
			2,
			3,
			4
		};
		if (this.CurrentWarningPlayTypeObj == MusicGameBase.WarningPlayType.Right)
		{
		}
		else if (this.CurrentWarningPlayTypeObj == MusicGameBase.WarningPlayType.Left)
		{
			int num2 = this.WarningPlayObjTable[0];
			this.WarningPlayObjTable[0] = this.WarningPlayObjTable[4];
			this.WarningPlayObjTable[4] = num2;
			num2 = this.WarningPlayObjTable[1];
			this.WarningPlayObjTable[1] = this.WarningPlayObjTable[3];
			this.WarningPlayObjTable[3] = num2;
		}
		else
		{
			this.WarningPlayObjTable = this.Shuffle(this.WarningPlayObjTable);
		}
	}

	/// <summary>
	/// Coroutine: hides every panel, waits one frame, rebuilds the panels for the current boss,
	/// then shows them again.
	/// </summary>
	private IEnumerator CoSetAlertAreaChange(bool isFirst, MusicGameBase.AttackPatternKusoyumemigachino patternType)
	{
		this.AlertArea.SetActiveAll(false);
		yield return null;
		this.SetAlertAreaChangeBossId(isFirst, patternType);
		this.AlertArea.SetActiveAll(true);
		yield break;
	}

	/// <summary>
	/// Linear search of BossModelIdList for the current boss model. Returns -1 when the model is
	/// not listed.
	/// </summary>
	private int GetBossModelIdIndex()
	{
		int result = -1;
		int bossModelId = this.GetBossModelId();
		for (int i = 0; i < this.BossModelIdList.Count; i++)
		{
			if (this.BossModelIdList[i] == bossModelId)
			{
				result = i;
				break;
			}
		}
		return result;
	}

	private float GetBossDamageScoreAdjustPosY()
	{
		int bossModelIdIndex = this.GetBossModelIdIndex();
		if (bossModelIdIndex == -1)
		{
			// Bosses missing from BossModelIdList fall back to this fixed offset instead of
			// indexing the list with -1.
			return -0.7f;
		}
		return this.BossDamageScoreAdjustPosYList[bossModelIdIndex];
	}

	/// <summary>
	/// Chooses the area setup by boss model id. An id matching none of the branches leaves the area
	/// unchanged.
	/// </summary>
	private void SetAlertAreaChangeBossId(bool isFirst, MusicGameBase.AttackPatternKusoyumemigachino patternType)
	{
		int bossModelId = this.GetBossModelId();
		if (bossModelId == ModelIdMitsumatanozuchi)
		{
			this.SetAlertAreaChangeMitsumatanozuchi();
		}
		else if (bossModelId == ModelIdDaikokaisencho)
		{
			bool flag = false;
			// Whether a second row also turns red: on the first warning play this needs
			// WarningPatternCount of at least 3, and on later plays at least 2.
			if (this.WarningPlayCount == 1 && this.WarningPatternCount >= 3)
			{
				flag = true;
			}
			else if (this.WarningPlayCount > 1 && this.WarningPatternCount >= 2)
			{
				flag = true;
			}
			this.SetAlertAreaChangeDaikokaisencho(MusicGameBase.BossObjectType.Barrel, flag);
		}
		else if (bossModelId == ModelIdYamelinjasensei)
		{
			this.SetAlertAreaChangeYamelinjasensei();
		}
		else if (bossModelId == ModelIdMosomonmon)
		{
			this.SetAlertAreaChangeMosomonmon(isFirst);
		}
		else if (bossModelId == ModelIdKabukiroid)
		{
			this.SetAlertAreaChangeKabukiroid();
		}
		else if (bossModelId == ModelIdGalactalian)
		{
			this.SetAlertAreaChangeGalactalian();
		}
		else if (bossModelId == ModelIdPrisonbreaker)
		{
			// Number of items to deploy. It is 1 by default and 2 from pattern 3 on the first
			// play. On later plays it is 2 from pattern 2 and 3 from pattern 4; for example, play
			// 2 at pattern 4 gives 3.
			int num = 1;
			if (this.WarningPlayCount == 1 && this.WarningPatternCount >= 3)
			{
				num = 2;
			}
			else if (this.WarningPlayCount > 1 && this.WarningPatternCount >= 2)
			{
				num = 2;
				if (this.WarningPatternCount >= 4)
				{
					num = 3;
				}
			}
			this.SetAlertAreaChangePrisonbreaker(num);
		}
		else if (bossModelId == ModelIdGogogogodfather)
		{
			this.SetAlertAreaChangeGogogogodfather();
		}
		else if (bossModelId == ModelIdKusoyumemigachino)
		{
			this.SetAlertAreaChangeKusoyumemigachino(patternType);
		}
	}

	private void SetAtkObjPosInfo(int lineIndex, int arrayIndex)
	{
		// Stores the position in the same x-relative form as panel positions, by removing
		// LineIndexFixValue from the line index.
		this.AtkObjList.Add(new Vector2((float)(lineIndex - this.LineIndexFixValue), (float)arrayIndex));
	}

	/// <summary>
	/// Turns red the panel under each of the first AtkButtonCountTotal characters in
	/// WarningPlayCharaTable.
	/// </summary>
	private void SetAlertAreaChangeMitsumatanozuchi()
	{
		for (int i = 0; i < this.AtkButtonCountTotal; i++)
		{
			this.SetPanelStatuseArtistYoukai(this.WarningPlayCharaTable[i]);
		}
	}

	/// <summary>
	/// Places the attack objects, then turns red the whole row on which the most characters stand.
	/// When isSecond is set, the next most crowded row turns red too.
	/// </summary>
	private void SetAlertAreaChangeDaikokaisencho(MusicGameBase.BossObjectType objType, bool isSecond)
	{
		int[] artistCharaTableAscendingOrder = this.GetArtistCharaTableAscendingOrder();
		this.SetAtkObjToEmptyPanel(artistCharaTableAscendingOrder, objType, false, false);
		int[] array = new int[3];
		for (int i = 0; i < 5; i++)
		{
			Vector2 currentPanelPos = this.AttackModeControllerList[artistCharaTableAscendingOrder[i]].GetCurrentPanelPos();
			array[(int)currentPanelPos.y]++;
		}
		int[] array2 = new int[3];
		int num = 0;
		// Orders the rows by character count, highest first, with ties going to the lower row.
		// After a row is taken, j++ makes the same count be tried again. Counts [1,3,1] give the
		// order 1, 0, 2.
		for (int j = 5; j >= 0; j--)
		{
			for (int k = 0; k < array.Length; k++)
			{
				if (array[k] >= j)
				{
					array2[num++] = k;
					// Marking a taken row -1 keeps it from matching again, even at count 0.
					array[k] = -1;
					j++;
					break;
				}
			}
		}
		this.SetPanelStatuseArrayAll(array2[0]);
		if (isSecond)
		{
			this.SetPanelStatuseArrayAll(array2[1]);
		}
	}

	/// <summary>
	/// Retags the attack notes that belong to placed attack objects, lowers the red-panel count by
	/// the number of objects, and then splits the remaining characters at random. Some get a red
	/// panel on their own square, the rest on another free square in their line.
	/// </summary>
	private void SetAlertAreaChangeYamelinjasensei()
	{
		List<MusicGameBase.MusicScore> musicScoreList = this.GetMusicScoreList();
		int num = 0;
		int num2 = 0;
		while (num2 < this.AtkObjList.Count)
		{
			// Walks forward from MusicScoreCounter and stops at the end of the list, even if fewer
			// attack notes than objects are found.
			int index = this.MusicScoreCounter + num++;
			if (musicScoreList.Count <= index)
			{
				break;
			}
			if (this.IsTagAtk(musicScoreList[index].nTag))
			{
				// Attack notes are retagged TagAtkObj, TagAtkObj + 1, ... in order, one for each placed attack
				// object, so each note can be matched to its AtkObjList entry.
				musicScoreList[index].nTag = (int)MusicDataTag.TagAtkObj + num2;
				num2++;
			}
		}
		this.AtkButtonCountTotal -= this.AtkObjList.Count;
		List<int> list = new List<int>();
		// The 0/1 plan always holds one 1 and, when two or more characters remain, at least one 0.
		// The other entries are random. For example, a total of 4 gives [1, 0, r, r] before
		// shuffling.
		list.Add(1);
		if (this.AtkButtonCountTotal > 1)
		{
			list.Add(0);
			for (int i = 0; i < this.AtkButtonCountTotal - 2; i++)
			{
				list.Add(UnityEngine.Random.Range(0, 2));
			}
		}
		int[] array = this.Shuffle(list.ToArray());
		for (int j = 0; j < this.AtkButtonCountTotal; j++)
		{
			if (array[j] == 1)
			{
				this.SetPanelStatuseArtistYoukai(this.WarningPlayCharaTable[j]);
			}
			else
			{
				// A 0 entry turns red a random empty row in the character's line, other than the
				// row the character stands on.
				Vector2 currentPanelPos = this.AttackModeControllerList[this.WarningPlayCharaTable[j]].GetCurrentPanelPos();
				int num3 = (int)currentPanelPos.x + 2;
				int num4 = (int)currentPanelPos.y;
				this.EmptyArrayList.Clear();
				this.EmptyArrayList = this.AlertArea.GetEmptyAreaLine(num3);
				this.EmptyArrayList.Remove(num4);
				if (this.EmptyArrayList.Count > 0)
				{
					int index2 = UnityEngine.Random.Range(0, this.EmptyArrayList.Count);
					this.AlertArea.SetPanelStatuse(num3, this.EmptyArrayList[index2], AttackModeDefine.PanelStatus.Red);
				}
				else
				{
					Debug.LogWarning("Invalid AleatArea CharaNum = " + this.WarningPlayCharaTable[j]);
				}
			}
		}
	}

	/// <summary>
	/// Alternates between the plain attack and the food pattern: the first call always uses the
	/// plain one, and each later call switches. Every listed character gets a red panel. With the
	/// food pattern, a random number of them also get a food object in their line.
	/// </summary>
	private void SetAlertAreaChangeMosomonmon(bool isFirst)
	{
		if (isFirst)
		{
			this.IsPatternFood = false;
		}
		else
		{
			this.IsPatternFood = !this.IsPatternFood;
		}
		this.BossController.SetAttackPattern(Convert.ToInt32(this.IsPatternFood));
		bool flag = false;
		List<int> list = new List<int>();
		// PatternFoodMinMax holds min/max pairs, one pair for each PatternFoodCount step. For
		// example, step 1 reads entries 2 and 3. Unity's integer Random.Range excludes its upper
		// bound, so the max is raised by 1 to make it inclusive.
		int num = this.PatternFoodMinMax[this.PatternFoodCount * 2];
		int num2 = this.PatternFoodMinMax[this.PatternFoodCount * 2 + 1] + 1;
		int num3 = UnityEngine.Random.Range(num, num2);
		for (int i = 0; i < this.AtkButtonCountTotal; i++)
		{
			int num4 = 0;
			// The first num3 entries are 1 and the rest 0. For example, num3 = 2 with 4 characters
			// gives [1,1,0,0] before shuffling.
			if (num3-- > 0)
			{
				num4 = 1;
			}
			list.Add(num4);
		}
		int[] array = this.Shuffle(list.ToArray());
		for (int j = 0; j < this.AtkButtonCountTotal; j++)
		{
			if (this.WarningPlayCharaTable.Length <= j)
			{
				break;
			}
			this.SetPanelStatuseArtistYoukai(this.WarningPlayCharaTable[j]);
			if (this.IsPatternFood && array[j] == 1)
			{
				Vector2 currentPanelPos = this.AttackModeControllerList[this.WarningPlayCharaTable[j]].GetCurrentPanelPos();
				int num5 = (int)currentPanelPos.x + 2;
				MusicGameBase.PanelArrayType panelArrayType = (MusicGameBase.PanelArrayType)currentPanelPos.y;
				// Food goes to a different row of the same line: the middle row for characters on
				// the top or bottom row. Characters on the middle row alternate between down and
				// up, starting with down.
				MusicGameBase.PanelArrayType panelArrayType2 = MusicGameBase.PanelArrayType.Down;
				if (panelArrayType == MusicGameBase.PanelArrayType.Down || panelArrayType == MusicGameBase.PanelArrayType.Up)
				{
					panelArrayType2 = MusicGameBase.PanelArrayType.Middle;
				}
				else
				{
					if (flag)
					{
						panelArrayType2 = MusicGameBase.PanelArrayType.Up;
					}
					else
					{
						panelArrayType2 = MusicGameBase.PanelArrayType.Down;
					}
					flag = !flag;
				}
				BossObjectBase bossObject = this.BossObjCreate(MusicGameBase.BossObjectType.Food, num5, (int)panelArrayType2, new BossObjectBase.OnCollisionEvent(this.CallbackFoodRecoveryMosomonmon), new BossObjectBase.OnCollisionEventAreaAttack(this.CallbackBossFoodRecoveryMosomonmon));
				this.AlertArea.SetDeployObj(bossObject, num5, (int)panelArrayType2, false, BossObjectBase.FlickDirection.None);
			}
		}
		if (this.IsPatternFood)
		{
			// The food step only advances on food patterns, and it stays at the last pair once
			// PatternFoodCountMax is reached.
			this.PatternFoodCount++;
			if (this.PatternFoodCount >= this.PatternFoodCountMax)
			{
				this.PatternFoodCount = this.PatternFoodCountMax - 1;
			}
		}
	}

	private void CallbackFoodRecoveryMosomonmon()
	{
		this.AddHitPointGaugePoint(this.MosomonmonHpUpArtist);
	}

	/// <summary>
	/// callType 0 plays the boss eating action. Any other value applies MosomonmonHpUpBoss as a
	/// negative audience gauge change.
	/// </summary>
	private void CallbackBossFoodRecoveryMosomonmon(int callType)
	{
		if (callType == 0)
		{
			this.BossController.GetComponent<MosoActionController>().SetEatFood();
		}
		else
		{
			this.AddAudienceGaugePointOnce(0, -this.MosomonmonHpUpBoss);
		}
	}

	/// <summary>
	/// This boss uses exactly the same area setup as Yamelinjasensei.
	/// </summary>
	private void SetAlertAreaChangeKabukiroid()
	{
		this.SetAlertAreaChangeYamelinjasensei();
	}

	/// <summary>
	/// Places Junk objects that need a flick in one of two directions, then turns red each listed
	/// character's own panel.
	/// </summary>
	private void SetAlertAreaChangeGalactalian()
	{
		int[] artistCharaTableAscendingOrder = this.GetArtistCharaTableAscendingOrder();
		this.SetAtkObjToEmptyPanel(artistCharaTableAscendingOrder, MusicGameBase.BossObjectType.Junk, true, false);
		for (int i = 0; i < this.AtkButtonCountTotal; i++)
		{
			this.SetPanelStatuseArtistYoukai(this.WarningPlayCharaTable[i]);
		}
	}

	/// <summary>
	/// Places Dynamaite objects and red panels, then adds up to itemCount items. Each item is an HP
	/// or appeal item, chosen 50/50, on a free row of a shuffled line.
	/// </summary>
	private void SetAlertAreaChangePrisonbreaker(int itemCount)
	{
		int[] artistCharaTableAscendingOrder = this.GetArtistCharaTableAscendingOrder();
		this.SetAtkObjToEmptyPanel(artistCharaTableAscendingOrder, MusicGameBase.BossObjectType.Dynamaite, false, false);
		for (int i = 0; i < this.AtkButtonCountTotal; i++)
		{
			this.SetPanelStatuseArtistYoukai(this.WarningPlayCharaTable[i]);
		}
		int itemObjCount = this.AlertArea.GetItemObjCount();
		// The item count is capped by the room left under PrisonbreakerItemCountMax. For example,
		// a max of 3 with 2 items already deployed allows 1 more, and a cap of 0 or less places
		// none.
		int num = this.PrisonbreakerItemCountMax - itemObjCount;
		if (itemCount > num)
		{
			itemCount = num;
		}
		if (itemCount > 0)
		{
			int[] array = new int[]
			{
				0,
				1,
				2,
				3,
				4
			};
			array = this.Shuffle(array);
			int num2 = 0;
			while (0 < itemCount)
			{
				while (num2 < 5)
				{
					int num3 = array[num2];
					this.EmptyArrayList.Clear();
					this.EmptyArrayList = this.AlertArea.GetEmptyAreaLine(num3);
					Vector2 currentPanelPos = this.AttackModeControllerList[artistCharaTableAscendingOrder[num3]].GetCurrentPanelPos();
					// The row under the character on that line is excluded from item placement.
					this.EmptyArrayList.Remove((int)currentPanelPos.y);
					if (this.EmptyArrayList.Count > 0)
					{
						int index = UnityEngine.Random.Range(0, this.EmptyArrayList.Count);
						BossObjectBase bossObject = null;
						if (UnityEngine.Random.Range(0, 2) > 0)
						{
							bossObject = this.BossObjCreate(MusicGameBase.BossObjectType.HpItem, num3, this.EmptyArrayList[index], new BossObjectBase.OnCollisionEvent(this.CallbackFoodRecoveryPrisonbreakerHp), null);
						}
						else
						{
							bossObject = this.BossObjCreate(MusicGameBase.BossObjectType.AppealItem, num3, this.EmptyArrayList[index], new BossObjectBase.OnCollisionEvent(this.CallbackFoodRecoveryPrisonbreakerAppealGauge), null);
						}
						this.AlertArea.SetDeployObj(bossObject, num3, this.EmptyArrayList[index], false, BossObjectBase.FlickDirection.None);
						// Leaving without num2++ means the next item starts its search on the same
						// line. Lines move on only when one has no free row.
						break;
					}
					num2++;
				}
				// All five lines were tried without finding room, so any remaining items are
				// dropped.
				if (5 <= num2)
				{
					break;
				}
				itemCount--;
			}
		}
	}

	private void CallbackFoodRecoveryPrisonbreakerHp()
	{
		this.AddHitPointGaugePoint(this.PrisonbreakerHpUpArtist);
	}

	private void CallbackFoodRecoveryPrisonbreakerAppealGauge()
	{
		this.AddYoukiGaugePoint(this.PrisonbreakerYoukiGaugeUpArtist);
	}

	private void SetAlertAreaChangeGogogogodfather()
	{
		int[] artistCharaTableAscendingOrder = this.GetArtistCharaTableAscendingOrder();
		this.SetAtkObjToEmptyPanel(artistCharaTableAscendingOrder, MusicGameBase.BossObjectType.DynamaiteGoGoGo, true, true);
		for (int i = 0; i < this.AtkButtonCountTotal; i++)
		{
			this.SetPanelStatuseArtistYoukai(this.WarningPlayCharaTable[i]);
		}
	}

	private void ClearWarningPlayButtonCount()
	{
		this.WarningPlayButtonTotal = 0;
		this.WarningPlayButtonFailed = 0;
	}

	private void AddWarningPlayButtonCount(bool isFailed)
	{
		this.WarningPlayButtonTotal++;
		if (isFailed)
		{
			this.WarningPlayButtonFailed++;
		}
	}

	/// <summary>
	/// Only Gogogogodfather regains HP after a warning play, and the amount grows with the share of
	/// failed buttons. For example, BossHpUpMin 2, BossHpUpAddMax 10 and 3 failures out of 6 give 2
	/// + 30 / 6 = 7.
	/// </summary>
	private void SetWarningPlayBossHpUp()
	{
		if (this.GetBossModelId() != ModelIdGogogogodfather)
		{
			return;
		}
		float num = this.BossHpUpMin + this.BossHpUpAddMax * this.WarningPlayButtonFailed / this.WarningPlayButtonTotal;
		this.AddAudienceGaugePointOnce(0, -num);
		this.CreateBossHpUpEffect();
	}

	private void CreateBossHpUpEffect()
	{
		// The recovery effect is parented to the boss and destroyed three seconds later by
		// CoDestroyBossHpUpEffect.
		this.BossHpUpEffect = (UnityEngine.Object.Instantiate(this.ArtistRecoveryEffect, this.BossController.gameObject.transform) as GameObject);
		this.BossHpUpEffect.transform.localPosition = new Vector3(0f, 1.2f, 1f);
		this.BossHpUpEffect.transform.localScale = new Vector3(30f, 30f, 3f);
		this.BossHpUpEffect.transform.localEulerAngles = Vector3.zero;
		this.BossHpUpEffect.SetActive(true);
		base.StartCoroutine(this.CoDestroyBossHpUpEffect());
	}

	private IEnumerator CoDestroyBossHpUpEffect()
	{
		if (this.BossHpUpEffect == null)
		{
			yield break;
		}
		yield return new WaitForSeconds(3f);
		UnityEngine.Object.DestroyImmediate(this.BossHpUpEffect);
		this.BossHpUpEffect = null;
		yield break;
	}

	/// <summary>
	/// Sets the boss animation pattern first. Sword reuses the plain red-panel setup, BigBang
	/// reuses the crowded-row setup with Pyramid objects, and DreamCapture reuses the item setup.
	/// </summary>
	private void SetAlertAreaChangeKusoyumemigachino(MusicGameBase.AttackPatternKusoyumemigachino patternType)
	{
		this.BossController.SetAttackPattern((int)patternType);
		if (patternType == MusicGameBase.AttackPatternKusoyumemigachino.Sword)
		{
			for (int i = 0; i < this.AtkButtonCountTotal; i++)
			{
				this.SetPanelStatuseArtistYoukai(this.WarningPlayCharaTable[i]);
			}
		}
		else if (patternType == MusicGameBase.AttackPatternKusoyumemigachino.BigBang)
		{
			bool flag = false;
			// BigBang turns a second row red on every warning play after the first.
			if (this.WarningPlayCount == 1)
			{
			}
			else
			{
				flag = true;
			}
			this.SetAlertAreaChangeDaikokaisencho(MusicGameBase.BossObjectType.Pyramid, flag);
		}
		else if (patternType == MusicGameBase.AttackPatternKusoyumemigachino.DreamCapture)
		{
			int itemCount = 1;
			// Items start at WarningPatternCount. The first play raises this to 2 from pattern 3.
			// Plays beyond the third use 2 at pattern 3 and 3 from pattern 4. The item setup then
			// caps the total.
			itemCount = this.WarningPatternCount;
			if (this.WarningPlayCount <= 1)
			{
				if (this.WarningPatternCount >= 3)
				{
					itemCount = 2;
				}
			}
			else if (3 < this.WarningPlayCount)
			{
				if (this.WarningPatternCount == 3)
				{
					itemCount = 2;
				}
				else if (this.WarningPatternCount >= 4)
				{
					itemCount = 3;
				}
			}
			this.SetAlertAreaChangePrisonbreaker(itemCount);
		}
		else
		{
			Debug.LogWarning("Invalid AttackPattern = " + patternType);
		}
	}

	/// <summary>
	/// Returns line index to character index in plain left-to-right order, unaffected by the
	/// warning type or shuffling.
	/// </summary>
	private int[] GetArtistCharaTableAscendingOrder()
	{
		int[] array = new int[]
		{
			0,
			1,
			2,
			3,
			4
		};
		for (int i = 0; i < array.Length; i++)
		{
			Vector2 currentPanelPos = this.AttackModeControllerList[i].GetCurrentPanelPos();
			array[(int)currentPanelPos.x + 2] = i;
		}
		return array;
	}

	/// <summary>
	/// Places AtkObjButtonCountTotal objects, taking lines in WarningPlayObjTable order and using
	/// one free row per line other than the character's row. It records each object in AtkObjList
	/// and, when isFlick is set, a random valid flick direction in AtkObjDirections.
	/// </summary>
	private void SetAtkObjToEmptyPanel(int[] charaTable, MusicGameBase.BossObjectType objType, bool isFlick = false, bool is4Direction = false)
	{
		int num = 0;
		this.AtkObjList.Clear();
		this.AtkObjDirections.Clear();
		int i = 0;
		while (i < this.AtkObjButtonCountTotal)
		{
			// Each line is tried at most once, so at most five objects can be placed. Once all
			// lines are used, the remaining objects are skipped with a warning.
			if (num >= 5)
			{
				Debug.LogWarning("マスが空いていないので配置できませんでした。");
				break;
			}
			int num2 = this.WarningPlayObjTable[num++];
			this.EmptyArrayList.Clear();
			this.EmptyArrayList = this.AlertArea.GetEmptyAreaLine(num2);
			Vector2 currentPanelPos = this.AttackModeControllerList[charaTable[num2]].GetCurrentPanelPos();
			this.EmptyArrayList.Remove((int)currentPanelPos.y);
			List<bool[]> list = new List<bool[]>();
			if (isFlick)
			{
				for (int j = 0; j < this.EmptyArrayList.Count; j++)
				{
					// One flag per flick direction index. Index 1 is set when the row is above
					// currentPanelPos.y, and index 3 when it is below.
					bool[] array = new bool[4];
					int num3 = this.EmptyArrayList[j];
					array[1] = (num3 > (int)currentPanelPos.y);
					array[3] = (num3 < (int)currentPanelPos.y);
					if (is4Direction)
					{
						// Index 2 needs no character at that row on any line with a higher index,
						// and that row empty on the next line. Index 0 needs the same toward the
						// lower lines.
						bool flag = true;
						for (int k = num2 + 1; k < 5; k++)
						{
							currentPanelPos = this.AttackModeControllerList[charaTable[k]].GetCurrentPanelPos();
							if (num3 == (int)currentPanelPos.y)
							{
								flag = false;
								break;
							}
						}
						if (flag)
						{
							List<int> emptyAreaLine = this.AlertArea.GetEmptyAreaLine(num2 + 1);
							if (!emptyAreaLine.Contains(num3))
							{
								flag = false;
							}
						}
						array[2] = flag;
						flag = true;
						for (int l = num2 - 1; l >= 0; l--)
						{
							currentPanelPos = this.AttackModeControllerList[charaTable[l]].GetCurrentPanelPos();
							if (num3 == (int)currentPanelPos.y)
							{
								flag = false;
								break;
							}
						}
						if (flag)
						{
							List<int> emptyAreaLine2 = this.AlertArea.GetEmptyAreaLine(num2 - 1);
							if (!emptyAreaLine2.Contains(num3))
							{
								flag = false;
							}
						}
						array[0] = flag;
					}
					list.Add(array);
				}
			}
			if (this.EmptyArrayList.Count > 0)
			{
				int index = UnityEngine.Random.Range(0, this.EmptyArrayList.Count);
				BossObjectBase bossObject = this.BossObjCreate(objType, num2, this.EmptyArrayList[index], null, null);
				// Stored as x = line - 2, matching the panel position form used elsewhere.
				this.AtkObjList.Add(new Vector2((float)(num2 - 2), (float)this.EmptyArrayList[index]));
				BossObjectBase.FlickDirection flickDirection = BossObjectBase.FlickDirection.None;
				if (isFlick)
				{
					List<int> list2 = new List<int>();
					bool[] validDirections = list[index];
					for (int m = 0; m < validDirections.Length; m++)
					{
						if (validDirections[m])
						{
							list2.Add(m);
						}
					}
					// Up is used when no direction passed the checks.
					BossObjectBase.FlickDirection flickDirection2 = BossObjectBase.FlickDirection.Up;
					int[] array2 = this.Shuffle(list2.ToArray());
					if (array2.Length > 0)
					{
						flickDirection2 = (BossObjectBase.FlickDirection)array2[0];
					}
					else
					{
						Debug.LogWarning("Invalid Directions. line = " + num2 + ", array = " + this.EmptyArrayList[index]);
					}
					this.AtkObjDirections.Add(flickDirection2);
					flickDirection = flickDirection2;
				}
				this.AlertArea.SetDeployObj(bossObject, num2, this.EmptyArrayList[index], true, flickDirection);
			}
			else
			{
				// This object is not counted, so the next line in the table is tried for it.
				continue;
			}
			i++;
		}
	}

	/// <summary>
	/// Turns red the panel under the given character.
	/// </summary>
	private void SetPanelStatuseArtistYoukai(int charaNum)
	{
		this.AlertArea.SetPanelStatuse(this.AttackModeControllerList[charaNum].GetCurrentPanelPos(), AttackModeDefine.PanelStatus.Red);
	}

	/// <summary>
	/// Turns red the given row on all five lines.
	/// </summary>
	private void SetPanelStatuseArrayAll(int arrayIndex)
	{
		for (int i = 0; i < 5; i++)
		{
			this.AlertArea.SetPanelStatuse(i, arrayIndex, AttackModeDefine.PanelStatus.Red);
		}
	}

	/// <summary>
	/// Builds the prefab for objType at the world position of the line and row, hooks the collision
	/// callbacks, and notifies the boss.
	/// </summary>
	private BossObjectBase BossObjCreate(MusicGameBase.BossObjectType objType, int lineIndex, int arrayIndex, BossObjectBase.OnCollisionEvent onAritstCollisionEvent = null, BossObjectBase.OnCollisionEventAreaAttack onBossAreaAttackCollisionEvent = null)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.BossObjects[(int)objType]);
		gameObject.SetActive(true);
		BossObjectBase component = gameObject.GetComponent<BossObjectBase>();
		component.Init(new Vector3(this.ObjPosXs[lineIndex], 0f, this.ObjPosYs[arrayIndex]), Vector3.zero, onAritstCollisionEvent, onBossAreaAttackCollisionEvent, this.GetBossSeFileName());
		this.BossController.BossObjectCall();
		return component;
	}

	/// <summary>
	/// Ends every object slot on the 5x3 area. These ends bypass AddWarningPlayButtonCount, so they
	/// do not affect the HP-up ratio.
	/// </summary>
	private void EndBossObjAll()
	{
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				this.ChangeBossObj(i, j, AlertAreaOne.BossObjEndType.End);
			}
		}
		this.AtkObjList.Clear();
		this.AtkObjDirections.Clear();
	}

	/// <summary>
	/// Changes the object at a panel position and counts it toward the warning-play tally, as a
	/// failure when endType is Failed.
	/// </summary>
	private void ChangeBossObj(Vector2 panelPos, AlertAreaOne.BossObjEndType endType)
	{
		this.ChangeBossObj((int)panelPos.x + 2, (int)panelPos.y, endType);
		this.AddWarningPlayButtonCount(AlertAreaOne.BossObjEndType.Failed == endType);
	}

	private void ChangeBossObj(int lineIndex, int arrayIndex, AlertAreaOne.BossObjEndType endType)
	{
		this.AlertArea.ChangeDeployObj(lineIndex, arrayIndex, endType);
	}

	private bool IsAtkObjFlick()
	{
		bool result = false;
		int bossModelId = this.GetBossModelId();
		// True for exactly the two bosses whose setups pass isFlick to SetAtkObjToEmptyPanel.
		if (bossModelId == ModelIdGalactalian || bossModelId == ModelIdGogogogodfather)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Returns a random count between the boss's two bounds, both included because num2 is raised
	/// by 1. For example, Galactalian yields 2, 3 or 4, and an unlisted boss always yields 0.
	/// </summary>
	private int GetLinePanelSecondOccurCount()
	{
		int num = 0;
		int num2 = 0;
		int bossModelId = this.GetBossModelId();
		if (bossModelId == ModelIdMitsumatanozuchi)
		{
			num = 0;
			num2 = 1;
		}
		else if (bossModelId == ModelIdDaikokaisencho)
		{
			num = 0;
			num2 = 2;
		}
		else if (bossModelId == ModelIdYamelinjasensei)
		{
			num = 1;
			num2 = 2;
		}
		else if (bossModelId == ModelIdMosomonmon)
		{
			num = 1;
			num2 = 3;
		}
		else if (bossModelId == ModelIdKabukiroid)
		{
			num = 2;
			num2 = 3;
		}
		else if (bossModelId == ModelIdGalactalian)
		{
			num = 2;
			num2 = 4;
		}
		else if (bossModelId == ModelIdPrisonbreaker)
		{
			num = 3;
			num2 = 4;
		}
		else if (bossModelId == ModelIdGogogogodfather)
		{
			num = 3;
			num2 = 5;
		}
		else if (bossModelId == ModelIdKusoyumemigachino)
		{
			num = 4;
			num2 = 5;
		}
		num2++;
		return UnityEngine.Random.Range(num, num2);
	}

	/// <summary>
	/// Only acts for a guest boss: it hides the alert area and ends all deployed objects.
	/// </summary>
	protected void SetActiveFalseAlertArea()
	{
		if (!this.IsGuestBoss)
		{
			return;
		}
		this.AlertArea.SetActiveAll(false);
		this.EndBossObjAll();
	}

	private AttackModeDefine.PanelStatus GetPanelStatus(int charaNum)
	{
		if (this.AlertArea != null)
		{
			return this.AlertArea.GetPanelStatuse(this.AttackModeControllerList[charaNum].GetCurrentPanelPos());
		}
		// Without an alert area, every character is treated as safe.
		return AttackModeDefine.PanelStatus.Safe;
	}

	private void SetPanelStatusValue()
	{
		// Index order is 0 safe, 1 pink, 2 red.
		this.BossWarningPlayPanelStatusValues[0] = GameConstantDatabase.ToFloat("BOSS_WARNING_PLAY_PANEL_STATUS_SAFE");
		this.BossWarningPlayPanelStatusValues[1] = GameConstantDatabase.ToFloat("BOSS_WARNING_PLAY_PANEL_STATUS_PINK");
		this.BossWarningPlayPanelStatusValues[2] = GameConstantDatabase.ToFloat("BOSS_WARNING_PLAY_PANEL_STATUS_RED");
	}

	/// <summary>
	/// Fisher-Yates shuffle. array2 refers to the same array as its argument, so the caller's array
	/// is reordered in place and then returned.
	/// </summary>
	private int[] Shuffle(int[] array)
	{
		int num = array.Length;
		int[] array2 = array;
		Array.Copy(array, array2, num);
		while (1 < num)
		{
			num--;
			int num2 = SystemRandom.Next(num + 1);
			int num3 = array2[num2];
			array2[num2] = array2[num];
			array2[num] = num3;
		}
		return array2;
	}

	/// <summary>
	/// Four bosses resolve the whole warning attack together. All others pass each tap to the boss
	/// as it happens.
	/// </summary>
	private void CheckWarningPlayAttackAll()
	{
		this.IsBossWarningPlayAttackSingle = true;
		int bossModelId = this.GetBossModelId();
		if (bossModelId == ModelIdDaikokaisencho || bossModelId == ModelIdMosomonmon || bossModelId == ModelIdGalactalian || bossModelId == ModelIdKusoyumemigachino)
		{
			this.IsBossWarningPlayAttackSingle = false;
		}
	}

	/// <summary>
	/// In single mode, or outside a boss warning play, each tap goes straight to the boss.
	/// Otherwise taps are gathered, keeping only the latest result per character, and sent together
	/// once AtkButtonCount reaches AtkButtonCountTotal. Every call also counts toward the HP-up
	/// tally, with Bad counted as a failure.
	/// </summary>
	private void SetTapScoreBoss(MusicGameBase.ScoreResult score, int charaNum, int alertAreaValue)
	{
		if (!this.IsBossWarningPlay() || this.IsBossWarningPlayAttackSingle)
		{
			this.BossController.SetTapScore(score, charaNum, alertAreaValue);
		}
		else
		{
			this.AtkButtonCount++;
			// A repeat tap by the same character replaces its earlier entry. The three lists are
			// kept index-aligned, so all three are removed at once.
			for (int i = 0; i < this.BosscharaNums.Count; i++)
			{
				if (this.BosscharaNums[i] == charaNum)
				{
					this.BossScoreResults.RemoveAt(i);
					this.BosscharaNums.RemoveAt(i);
					this.BossAlertAreaValues.RemoveAt(i);
					break;
				}
			}
			this.BossScoreResults.Add(score);
			this.BosscharaNums.Add(charaNum);
			this.BossAlertAreaValues.Add(alertAreaValue);
			if (this.AtkButtonCount == this.AtkButtonCountTotal)
			{
				this.SetBossTapScoresAttackAll();
			}
		}
		this.AddWarningPlayButtonCount(MusicGameBase.ScoreResult.Bad == score);
	}

	/// <summary>
	/// Flushes the gathered taps when the area-change time has passed and no buttons are left on
	/// screen. This covers cases where fewer taps arrive than AtkButtonCountTotal expects.
	/// </summary>
	private void CheckBossAreaChange()
	{
		if (this.IsBossWarningPlay() && !this.IsBossWarningPlayAttackSingle && this.AreaChangeTime <= this.GetBgmTimeThis() && this.CurrentButtonList.Count <= 0)
		{
			this.SetBossTapScoresAttackAll();
		}
	}

	private void SetBossTapScoresAttackAll()
	{
		// Large sentinel values stop both the count check and the time check from flushing again
		// until new values are set.
		this.AreaChangeTime = 10000000;
		this.AtkButtonCountTotal = 10000000;
		if (this.BossScoreResults.Count > 0)
		{
			this.BossController.SetTapScores(this.BossScoreResults.ToArray(), this.BosscharaNums.ToArray(), this.BossAlertAreaValues.ToArray());
		}
	}

	/// <summary>
	/// Only for a guest boss: loads the hit effect named for the boss model, with unlisted bosses
	/// using the Mitsumatanozuchi effect. It stays inactive until StartBossDeadEffect.
	/// </summary>
	private void CreateBossDeadEffect()
	{
		if (!this.IsGuestBoss)
		{
			return;
		}
		string str = string.Empty;
		int bossModelId = this.GetBossModelId();
		if (bossModelId == ModelIdMitsumatanozuchi)
		{
			str = "hit_mitsumatanozuchi";
		}
		else if (bossModelId == ModelIdDaikokaisencho)
		{
			str = "hit_daikokaisencho";
		}
		else if (bossModelId == ModelIdYamelinjasensei)
		{
			str = "hit_yamelinjasensei";
		}
		else if (bossModelId == ModelIdMosomonmon)
		{
			str = "hit_mosomonmon";
		}
		else if (bossModelId == ModelIdKabukiroid)
		{
			str = "hit_kabukiroid";
		}
		else if (bossModelId == ModelIdGalactalian)
		{
			str = "hit_galactalian";
		}
		else if (bossModelId == ModelIdPrisonbreaker)
		{
			str = "hit_prisonbreaker";
		}
		else if (bossModelId == ModelIdGogogogodfather)
		{
			str = "hit_gogogogodfather";
		}
		else if (bossModelId == ModelIdKusoyumemigachino)
		{
			str = "hit_kusoyumemigachino";
		}
		else
		{
			str = "hit_mitsumatanozuchi";
		}
		this.BossDeadEffect = (UnityEngine.Object.Instantiate(Resources.Load<GameObject>(BossDeadEffectPath + str)) as GameObject);
		this.BossDeadEffect.SetActive(false);
	}

	protected void StartBossDeadEffect()
	{
		if (!(this.BossDeadEffect != null))
		{
			return;
		}
		this.SetIsUpdateAfterAppeal(true);
		// Places the effect at the boss's local position, raised by LandingEffectAddPosY.
		Vector3 zero = Vector3.zero;
		zero = this.BossController.gameObject.transform.localPosition;
		zero.y += AppealWazaAttack.LandingEffectAddPosY;
		this.BossDeadEffect.transform.localPosition = zero;
		this.BossDeadEffect.SetActive(true);
	}
}
