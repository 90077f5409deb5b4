/*
 * Keeps a fixed static table of special-move effect settings keyed by artist ID, plus a fallback
 * entry, and turns the artists chosen for a live into per-gauge settings. The static constructor
 * fills the table, the fallback and an empty per-gauge list before any member is first used.
 * InitListLandingEffectData maps each chosen artist ID through GetLandingEffectDataID into that
 * per-gauge list and copies the per-gauge soul costs. GetLandingEffectData and GetNeededSoulCount
 * then read these back by gauge number. All of this state is static and shared, so each init
 * replaces whatever the previous call set up.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Three private static fields back everything: Datalist is the full table, GeneralData is the
/// fallback for unmatched IDs, and Usedlist holds the entries picked for the current gauges, in
/// gauge order. NeededSoulCounts holds one cost per gauge and starts at 3 in each of its five
/// slots.
/// </summary>
public class LiveDefineAppealWaza
{
    /// <summary>
    /// エフェクトデータリスト.
    /// </summary>
    private static List<LandingEffectData> Datalist = null;

    /// <summary>
    /// 汎用的なエフェクトデータ.
    /// </summary>
    private static LandingEffectData GeneralData = null;

    /// <summary>
    /// 使用するエフェクトデータリスト.
    /// </summary>
    private static List<LandingEffectData> Usedlist = null;

    /// <summary>
    /// 1〜5枚目までのわざ発動ゲージの必要ソウル数.
    /// </summary>
    public static int[] NeededSoulCounts = new[] { 3, 3, 3, 3, 3 };

	/// <summary>
	/// わざ発動リストの初期化
	/// </summary>
	/// <param name="artistIDs"></param>
	/// <param name="neededSoulCounts"></param>
	public static void InitListLandingEffectData(int[] artistIDs, int[] neededSoulCounts)
	{
		// Reads indices 0 to 4 of artistIDs unconditionally, so an array with fewer than five IDs
		// throws IndexOutOfRangeException here, before the current gauge list is cleared.
		Debug.Log($"artistIDs = {artistIDs[0]}, {artistIDs[1] }, {artistIDs[2]}, {artistIDs[3]}, {artistIDs[4]}");
		// Clearing first makes the list index equal the gauge number after the loop. Without it,
		// entries from an earlier call would stay in front and shift every gauge.
		Usedlist.Clear();
		// Both parameters are read at the same index, so neededSoulCounts must be at least as long
		// as artistIDs. More than five IDs throws once i reaches 5 because NeededSoulCounts has
		// five slots. An exception in mid-loop leaves the gauge list partly rebuilt.
		for (int i = 0; i < artistIDs.Length; ++i)
		{
			// An unknown ID still adds an entry, the fallback, so the list keeps one entry per
			// gauge. Duplicate IDs add the same table object twice, and since LandingEffectData is
			// a class, a change made through one gauge shows up in the other.
			Usedlist.Add(GetLandingEffectDataID(artistIDs[i]));
			// The gauge cost comes from this argument, not from the table entry's NeededSoulCount,
			// so the two can differ. For example, artist 21 (table cost 1) passed with cost 3
			// makes GetNeededSoulCount report 3 for that gauge.
			NeededSoulCounts[i] = neededSoulCounts[i];
		}
	}

	/// <summary>
	/// 使用しているわざ発動の必要ソウル数を取得する.
	/// </summary>
	/// <param name="number">わざ発動ゲージ番号.</param>
	/// <returns>わざ発動の必要ソウル数.</returns>
	public static int GetNeededSoulCount(int number)
	{
		// The gauge number indexes the five-slot array directly. Only 0 to 4 are valid, and before
		// any init every gauge reads 3.
		return NeededSoulCounts[number];
	}

	/// <summary>
	/// 使用しているわざ発動データを取得する.
	/// </summary>
	/// <param name="number">わざ発動ゲージ番号.</param>
	/// <returns>わざ発動データ.</returns>
	public static LandingEffectData GetLandingEffectData(int number)
	{
		// Valid only after InitListLandingEffectData. The static constructor leaves the list
		// empty, so any number throws ArgumentOutOfRangeException until then. Afterwards the valid
		// range is 0 to the number of IDs passed minus one.
		return Usedlist[number];
	}

    /// <summary>
    /// アーティストのIDからわざ発動データを取得する.
    /// </summary>
    /// <param name="artistID"></param>
    /// <returns></returns>
    public static LandingEffectData GetLandingEffectDataID(int artistID)
    {
        // Starting from the fallback means an ID with no table row, such as 0 or 46, returns
        // GeneralData instead of null, so the result is never null.
        LandingEffectData returnData = LiveDefineAppealWaza.GeneralData;

        // Linear scan over the 45 rows in ID order. The first row whose ArtistID matches wins and
        // the break stops further checks, so a later row reusing an ID would never be returned.
        foreach (LandingEffectData data in Datalist)
        {
            if (data.ArtistID == artistID)
            {
                returnData = data;
                break;
            }
        }
        // For artist 14 this returns the row with a 0.8-second switch time; for 99 it returns
        // GeneralData.
        return returnData;
    }

    /// <summary>
    /// わざ発動リストの初期化処理.
    /// </summary>
    static LiveDefineAppealWaza()
    {
        // Runs once, before the first use of any static member, and builds rows for artist IDs 1
        // to 45 in ascending order. Every row's hit size is 2 or 3, and every table cost lies
        // between 1 and 4.
        List<LandingEffectData> list = new List<LandingEffectData>();

        // Artist 1 is one of nine rows with isAsFirst false: IDs 1, 2, 3, 5, 6, 10, 38, 40 and 41.
        list.Add(new LandingEffectData(
            artistID: 1, // ***VALUE***
            neededSoulCount: 2, // ***VALUE***
            filePath: "fubukihime_hit/fubukihime_apeal_hit", // ***VALUE***
            filePath2: string.Empty, // ***VALUE***
            activeTime2: 0f, // ***VALUE***
            isTargetArtist: false, // ***VALUE***
            isWhiteFadeIn: true, // ***VALUE***
            attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
            effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
            isAsFirst: false, // ***VALUE***
            seName: "y133000_fubukihime",
			hitColliSize: 2
		));
        // Artist 2 shares its prefab path with the fallback GeneralData. The fallback uses
        // CenterScaleUp and no white fade, so an unknown ID does not behave like this row.
        list.Add(new LandingEffectData(
           artistID: 2, // ***VALUE***
           neededSoulCount: 2, // ***VALUE***
           filePath: "jibanyan_hit/sp10301003_01a0", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: true, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.Jibanyan, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: false, // ***VALUE***
            seName: "y152000_jibanyan",
			hitColliSize: 2
		));
        // Artist 3 uses the Jibanyan attack type, which appears on IDs 2, 3, 5 and 8, each with
        // its own prefab and SE cue.
        list.Add(new LandingEffectData(
           artistID: 3, // ***VALUE***
           neededSoulCount: 2, // ***VALUE***
           filePath: "komasan_hit/komasan_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: true, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.Jibanyan, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: false, // ***VALUE***
            seName: "y159000_komasan",
			hitColliSize: 2
		));
        // Artist 4 is the first of five target-only rows (IDs 4, 12, 21, 28 and 35). Each of them
        // pairs isTargetArtist true with attack type None and a non-attack effect type.
        list.Add(new LandingEffectData(
           artistID: 4, // ***VALUE***
           neededSoulCount: 2, // ***VALUE***
           filePath: "bullytaichou_hit/bullytaichou_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: true, // ***VALUE***
           isWhiteFadeIn: false, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.None, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.StatusUpAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y238000_bullytaichou",
			hitColliSize: 2
		));
        // Artist 5 is the only Jibanyan-type row without the white fade. It is also one of eleven
        // rows using hit size 3 (Big) instead of the usual 2.
        list.Add(new LandingEffectData(
           artistID: 5, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "usapyon_hit/usapyon_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: false, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.Jibanyan, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: false, // ***VALUE***
            seName: "y597000_usapyon",
			hitColliSize: 3
		));
        // Artist 6 uses the common pattern of CenterScaleUp, AttackAll, white fade and hit size 2,
        // but keeps isAsFirst false.
        list.Add(new LandingEffectData(
           artistID: 6, // ***VALUE***
           neededSoulCount: 2, // ***VALUE***
           filePath: "meramelione_hit/meramelion_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: true, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: false, // ***VALUE***
            seName: "y113000_melamelion",
			hitColliSize: 2
		));
        // Artist 7 costs 4, the highest table cost. Only artist 29 shares that cost, and it also
        // reuses this row's prefab path.
        list.Add(new LandingEffectData(
           artistID: 7, // ***VALUE***
           neededSoulCount: 4, // ***VALUE***
           filePath: "kyuubi_hit/kyuubi_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: true, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y134000_kyuubi",
			hitColliSize: 2
		));
        // Artist 8 is the only one of the four Jibanyan-type rows with isAsFirst true.
        list.Add(new LandingEffectData(
           artistID: 8, // ***VALUE***
           neededSoulCount: 2, // ***VALUE***
           filePath: "togenyan_hit/togenyan_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: true, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.Jibanyan, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y153000_togenyan",
			hitColliSize: 2
		));
        // Artist 9 is one of three TargetScaleUp rows (IDs 9, 20 and 37). Artist 37 repeats both
        // of its prefab paths.
        list.Add(new LandingEffectData(
          artistID: 9, // ***VALUE***
          neededSoulCount: 2, // ***VALUE***
          filePath: "robonyanusa_hit/robonyanusa_hiteffect", // ***VALUE***
          filePath2: "robonyanusa_hit/robonyanusa_hiteffect02", // ***VALUE***
          activeTime2: 0f, // ***VALUE***
          isTargetArtist: false, // ***VALUE***
          isWhiteFadeIn: true, // ***VALUE***
          attackType: AppealWazaAttack.AppealWazaAttackType.TargetScaleUp, // ***VALUE***
          effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
          isAsFirst: true, // ***VALUE***
            seName: "y155000_robonyan",
			hitColliSize: 2
		));
        // Artist 10 shares its prefab with artist 38; this row costs 3 while that one costs 2.
        list.Add(new LandingEffectData(
           artistID: 10, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "ningyo_hit/ningyo_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: true, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: false, // ***VALUE***
            seName: "y157000_nogappa",
			hitColliSize: 2
		));
        // Artist 11 is a CenterScaleUp row with hit size 3, which is Big on the HitColliSize
        // scale.
        list.Add(new LandingEffectData(
           artistID: 11, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "komajiro_hit/komajiro_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: true, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y159010_komajiro",
			hitColliSize: 3
		));
        // Artist 12 uses HpUpAll, an effect type shared only with artist 35; artist 21 uses HpUp
        // instead.
        list.Add(new LandingEffectData(
           artistID: 12, // ***VALUE***
           neededSoulCount: 2, // ***VALUE***
           filePath: "honobouno_hit/honobouno_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: true, // ***VALUE***
           isWhiteFadeIn: false, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.None, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.HpUpAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y177000_honobouno",
			hitColliSize: 2
		));
        // Artist 13 is the first of four EnemyParamDown rows (IDs 13, 22, 26 and 27), all of which
        // use CenterScaleUp.
        list.Add(new LandingEffectData(
           artistID: 13, // ***VALUE***
           neededSoulCount: 2, // ***VALUE***
           filePath: "gurerurin_hit/gurerurin_hiteffect02", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: false, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.EnemyParamDown, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y189000_gurerurin",
			hitColliSize: 2
		));
        // Artist 14 is a two-stage row: by the ActiveTime2 definition, the first prefab gives way
        // to the second after 0.8 seconds. Artist 33 reuses both paths and the same time, and
        // artist 22 borrows the second path.
        list.Add(new LandingEffectData(
           artistID: 14, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "donyoriinu_hit/donyorinu_hiteffect02", // ***VALUE***
           filePath2: "donyoriinu_hit/donyorinu_hiteffect01", // ***VALUE***
           activeTime2: 0.8f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: false, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y201000_donyoriinu",
			hitColliSize: 2
		));
        // Artist 15 has the same settings as artists 17, 18 and 32, apart from its prefab path and
        // SE cue.
        list.Add(new LandingEffectData(
           artistID: 15, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "hikikoumori_hit/hikikoumori_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: false, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y203000_hikikoumori",
			hitColliSize: 2
		));
        // Artist 16 is two-stage with the same 0.8-second switch as artist 14, but keeps the white
        // fade on.
        list.Add(new LandingEffectData(
           artistID: 16, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "whisper_hit/whisper_hiteffect02", // ***VALUE***
           filePath2: "whisper_hit/whisper_hiteffect01", // ***VALUE***
           activeTime2: 0.8f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: true, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y001000_whisper",
			hitColliSize: 2
		));
        // Artists 17 and 18 use the same prefab and identical settings; only the SE cue tells them
        // apart.
        list.Add(new LandingEffectData(
           artistID: 17, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "orochi_hit/orochi_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: false, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y221000_orochi",
			hitColliSize: 2
		));
        // This row is separate because the lookup matches the exact ID. Removing it would send ID
        // 18 to the fallback.
        list.Add(new LandingEffectData(
           artistID: 18, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "orochi_hit/orochi_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: false, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y221010_kageorochi",
			hitColliSize: 2
		));
        // Artist 19 is a cost-2 CenterScaleUp AttackAll row with the white fade and isAsFirst
        // true.
        list.Add(new LandingEffectData(
           artistID: 19, // ***VALUE***
           neededSoulCount: 2, // ***VALUE***
           filePath: "bushinyan_hit/bushinyan_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: true, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y222000_bushinyan",
			hitColliSize: 2
		));
        // Artist 20 switches to its second prefab after 0.66 seconds, the only row with that time.
        list.Add(new LandingEffectData(
          artistID: 20, // ***VALUE***
          neededSoulCount: 2, // ***VALUE***
          filePath: "fuyunyan_hit/fuyunyan_hiteffect01", // ***VALUE***
          filePath2: "fuyunyan_hit/fuyunyan_hiteffect02", // ***VALUE***
          activeTime2: 0.66f, // ***VALUE***
          isTargetArtist: false, // ***VALUE***
          isWhiteFadeIn: true, // ***VALUE***
          attackType: AppealWazaAttack.AppealWazaAttackType.TargetScaleUp, // ***VALUE***
          effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
          isAsFirst: true, // ***VALUE***
            seName: "y236000_fuyunyan",
			hitColliSize: 2
		));
        // Artist 21 costs 1, the lowest table cost, which it shares only with artist 28. Both are
        // target-only support rows.
        list.Add(new LandingEffectData(
           artistID: 21, // ***VALUE***
           neededSoulCount: 1, // ***VALUE***
           filePath: "netaballerina_hit/netaballerina_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: true, // ***VALUE***
           isWhiteFadeIn: true, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.None, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.HpUp, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y329000_netaballerina",
			hitColliSize: 2
		));
        // Artist 22 has its own first prefab but borrows artist 14's second prefab and its
        // 0.8-second switch.
        list.Add(new LandingEffectData(
           artistID: 22, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "unchikuma_hit/unchikuma_hiteffect", // ***VALUE***
           filePath2: "donyoriinu_hit/donyorinu_hiteffect01", // ***VALUE***
           activeTime2: 0.8f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: false, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.EnemyParamDown, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y330000_unchikuma",
			hitColliSize: 2
		));
        // Artist 23 is the only row using the Fubukihime attack type; artist 1 itself uses
        // CenterScaleUp.
        list.Add(new LandingEffectData(
          artistID: 23, // ***VALUE***
          neededSoulCount: 3, // ***VALUE***
          filePath: "darknyan_hit/darknyan_hiteffect", // ***VALUE***
          filePath2: string.Empty, // ***VALUE***
          activeTime2: 0f, // ***VALUE***
          isTargetArtist: false, // ***VALUE***
          isWhiteFadeIn: false, // ***VALUE***
          attackType: AppealWazaAttack.AppealWazaAttackType.Fubukihime, // ***VALUE***
          effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
          isAsFirst: true, // ***VALUE***
            seName: "y342000_darknyan",
			hitColliSize: 2
		));
        // Artist 24 is the only row using the Cross attack type.
        list.Add(new LandingEffectData(
           artistID: 24, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "enmadaio_hit/enmadaio_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: true, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.Cross, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y473000_enmadaio",
			hitColliSize: 2
		));
        // Artist 25 matches artist 15's settings except for hit size 3.
        list.Add(new LandingEffectData(
           artistID: 25, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "nurarihyon_hit/nurarihyon_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: false, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y487000_nurarihyon",
			hitColliSize: 3
		));
        // Artists 26 and 27 share one prefab and both use EnemyParamDown. Artist 26 costs 3 with
        // the white fade, and artist 27 costs 2 without it.
        list.Add(new LandingEffectData(
           artistID: 26, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "pintocorn_hit/pintocorn_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: true, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.EnemyParamDown, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y522000_nandenan",
			hitColliSize: 2
		));
        // This is the second row on the shared prefab, with an SE cue that differs from artist
        // 26's.
        list.Add(new LandingEffectData(
           artistID: 27, // ***VALUE***
           neededSoulCount: 2, // ***VALUE***
           filePath: "pintocorn_hit/pintocorn_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: false, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.EnemyParamDown, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y524000_pintocorn",
			hitColliSize: 2
		));
        // Artist 28 is a cost-1 target-only StatusUpAll row. It has the same effect type as artist
        // 4, but with the white fade on.
        list.Add(new LandingEffectData(
           artistID: 28, // ***VALUE***
           neededSoulCount: 1, // ***VALUE***
           filePath: "yeahi_hit/yeahi_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: true, // ***VALUE***
           isWhiteFadeIn: true, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.None, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.StatusUpAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y525000_yeahi",
			hitColliSize: 2
		));
        // Artist 29 copies artist 7's prefab and its cost of 4, but sets hit size 3 instead of 2.
        list.Add(new LandingEffectData(
           artistID: 29, // ***VALUE***
           neededSoulCount: 4, // ***VALUE***
           filePath: "kyuubi_hit/kyuubi_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: true, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y535000_shutendoji",
			hitColliSize: 3
		));
        // Artist 30 takes its second prefab from a Common folder rather than its own, and switches
        // after 0.8 seconds.
        list.Add(new LandingEffectData(
           artistID: 30, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "bunnymint_hit/bunnymint_hiteffect", // ***VALUE***
           filePath2: "Common/common_hiteffect_bunnymint/bt0201_01a0_hit", // ***VALUE***
           activeTime2: 0.8f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: false, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.Through, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y536000_bunnymint",
			hitColliSize: 2
		));
        // Through is used by nine rows: IDs 30, 31, 34, 36, 39, 40, 41, 43 and 45.
        list.Add(new LandingEffectData(
           artistID: 31, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "androidyamada_hit/androidyamada_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: false, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.Through, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y548000_androidyamada",
			hitColliSize: 3
		));
        // Artist 32 repeats the settings of artists 15, 17 and 18 with its own prefab and SE cue.
        list.Add(new LandingEffectData(
           artistID: 32, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "karasutengu_hit/karasutengu_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: false, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y570000_karasutengu",
			hitColliSize: 2
		));
        // Artist 33 reuses artist 14's two prefabs and its 0.8-second switch at cost 2 instead of
        // 3.
        list.Add(new LandingEffectData(
           artistID: 33, // ***VALUE***
           neededSoulCount: 2, // ***VALUE***
           filePath: "donyoriinu_hit/donyorinu_hiteffect02", // ***VALUE***
           filePath2: "donyoriinu_hit/donyorinu_hiteffect01", // ***VALUE***
           activeTime2: 0.8f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: false, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y580000_sundaypapa",
			hitColliSize: 2
		));
        // Artist 34 is a Through row with the white fade and hit size 3; artists 36 and 43 share
        // these exact settings.
        list.Add(new LandingEffectData(
           artistID: 34, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "tsubakihime_hit/tsubakihime_hiteffect01", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: true, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.Through, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y590000_tsubakihime",
			hitColliSize: 3
		));
        // Artist 35 is the last target-only row. It uses HpUpAll like artist 12, but with the
        // white fade on.
        list.Add(new LandingEffectData(
           artistID: 35, // ***VALUE***
           neededSoulCount: 2, // ***VALUE***
           filePath: "tomnyan_hit/tomnyan_hiteffect01", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: true, // ***VALUE***
           isWhiteFadeIn: true, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.None, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.HpUpAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y679000_tomnyan",
			hitColliSize: 2
		));
        // Artist 36 has the same settings as artist 34 except for its prefab and SE cue.
        list.Add(new LandingEffectData(
          artistID: 36, // ***VALUE***
          neededSoulCount: 3, // ***VALUE***
          filePath: "kkbrothers_hit/kkbrothers_hiteffect", // ***VALUE***
          filePath2: string.Empty, // ***VALUE***
          activeTime2: 0f, // ***VALUE***
          isTargetArtist: false, // ***VALUE***
          isWhiteFadeIn: true, // ***VALUE***
          attackType: AppealWazaAttack.AppealWazaAttackType.Through, // ***VALUE***
          effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
          isAsFirst: true, // ***VALUE***
            seName: "y680000_kkbrothers",
			hitColliSize: 3
		));
        // Artist 37 reuses both of artist 9's prefabs at cost 3 instead of 2.
        list.Add(new LandingEffectData(
           artistID: 37, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "robonyanusa_hit/robonyanusa_hiteffect", // ***VALUE***
           filePath2: "robonyanusa_hit/robonyanusa_hiteffect02", // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: true, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.TargetScaleUp, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y681000_robonyanusa",
			hitColliSize: 2
		));
        // Artist 38 reuses artist 10's prefab at cost 2 and, like artist 10, keeps isAsFirst
        // false.
        list.Add(new LandingEffectData(
          artistID: 38, // ***VALUE***
          neededSoulCount: 2, // ***VALUE***
          filePath: "ningyo_hit/ningyo_hiteffect", // ***VALUE***
          filePath2: string.Empty, // ***VALUE***
          activeTime2: 0f, // ***VALUE***
          isTargetArtist: false, // ***VALUE***
          isWhiteFadeIn: true, // ***VALUE***
          attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
          effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
          isAsFirst: false, // ***VALUE***
            seName: "y321000_ningyo",
			hitColliSize: 2
		));
        // Artist 39 is two-stage at 0.8 seconds, with Through, the white fade and hit size 3.
        list.Add(new LandingEffectData(
           artistID: 39, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "akaoni_hit/akaoni_hiteffect01", // ***VALUE***
           filePath2: "akaoni_hit/akaoni_hiteffect02", // ***VALUE***
           activeTime2: 0.8f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: true, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.Through, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y360000_akaoni",
			hitColliSize: 3
		));
        // Artists 40 and 41 share both prefabs and a 0.57-second switch, and differ only in SE
        // cue. They are the only Through rows with isAsFirst false.
        list.Add(new LandingEffectData(
           artistID: 40, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "kurooni_hit/kurooni_hiteffect01", // ***VALUE***
           filePath2: "kurooni_hit/kurooni_hiteffect02", // ***VALUE***
           activeTime2: 0.57f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: false, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.Through, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: false, // ***VALUE***
            seName: "y362000_kurooni",
			hitColliSize: 3
		));
        // ID 41 needs its own row even with identical values, since the lookup matches the exact
        // ID and would otherwise fall back to GeneralData.
        list.Add(new LandingEffectData(
           artistID: 41, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "kurooni_hit/kurooni_hiteffect01", // ***VALUE***
           filePath2: "kurooni_hit/kurooni_hiteffect02", // ***VALUE***
           activeTime2: 0.57f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: false, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.Through, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: false, // ***VALUE***
            seName: "y226000_yamabukioni",
			hitColliSize: 3
		));
        // Artist 42 is a cost-2 CenterScaleUp row without the white fade.
        list.Add(new LandingEffectData(
          artistID: 42, // ***VALUE***
          neededSoulCount: 2, // ***VALUE***
          filePath: "yamikyuubi_hit/yamikyuubi_hiteffect01", // ***VALUE***
          filePath2: "yamikyuubi_hit/yamikyuubi_hiteffect02", // ***VALUE***
          activeTime2: 0f, // ***VALUE***
          isTargetArtist: false, // ***VALUE***
          isWhiteFadeIn: false, // ***VALUE***
          attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
          effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
          isAsFirst: true, // ***VALUE***
            seName: "y134020_yamikyuubi",
			hitColliSize: 2
		));
        // Artist 43 matches artist 34's settings except for its prefab and SE cue.
        list.Add(new LandingEffectData(
           artistID: 43, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "lastbushinyan_hit/lastbushinyan_hiteffect02", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: true, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.Through, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y671000_lastbushinyan",
			hitColliSize: 3
		));
        // Artist 44 is the only row using FromLeftToRight.
        list.Add(new LandingEffectData(
           artistID: 44, // ***VALUE***
           neededSoulCount: 3, // ***VALUE***
           filePath: "overger_hit/overger_hiteffect", // ***VALUE***
           filePath2: string.Empty, // ***VALUE***
           activeTime2: 0f, // ***VALUE***
           isTargetArtist: false, // ***VALUE***
           isWhiteFadeIn: false, // ***VALUE***
           attackType: AppealWazaAttack.AppealWazaAttackType.FromLeftToRight, // ***VALUE***
           effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
           isAsFirst: true, // ***VALUE***
            seName: "y540000_overger",
			hitColliSize: 2
		));
        // Artist 45 is the last row. Any new artist goes after it with a unique ID, because the
        // lookup returns the first matching row.
        list.Add(new LandingEffectData(
          artistID: 45, // ***VALUE***
          neededSoulCount: 2, // ***VALUE***
          filePath: "koalanyan_hit/koalanyan_hiteffect", // ***VALUE***
          filePath2: string.Empty, // ***VALUE***
          activeTime2: 0f, // ***VALUE***
          isTargetArtist: false, // ***VALUE***
          isWhiteFadeIn: false, // ***VALUE***
          attackType: AppealWazaAttack.AppealWazaAttackType.Through, // ***VALUE***
          effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
          isAsFirst: true, // ***VALUE***
            seName: "y661000_koalanyan",
			hitColliSize: 2
		));

        // The table is assigned only after every row is built. The fallback then gets ID 0, which
        // no row uses. Its SE cue comes from SoundDefine instead of a literal, and it differs from
        // artist 2's row in attack type and white fade.
        Datalist = list;

        // 該当しない場合はジバニャンのわざを利用する
        GeneralData = new LandingEffectData(
            artistID: 0, // ***VALUE***
            neededSoulCount: 2, // ***VALUE***
            filePath: "jibanyan_hit/sp10301003_01a0", // ***VALUE***
            filePath2: string.Empty, // ***VALUE***
            activeTime2: 0f, // ***VALUE***
            isTargetArtist: false, // ***VALUE***
            isWhiteFadeIn: false, // ***VALUE***
            attackType: AppealWazaAttack.AppealWazaAttackType.CenterScaleUp, // ***VALUE***
            effectType: AppealWazaAttack.AppealWazaEffectType.AttackAll, // ***VALUE***
            isAsFirst: false, // ***VALUE***
            seName: SoundDefine.SeNameAppealWazaHitJibanyan,
			hitColliSize: 2
		);

        // The per-gauge list is created empty last, so InitListLandingEffectData can clear it.
        // Until that call, GetLandingEffectData throws an index exception rather than hitting
        // null.
        Usedlist = new List<LandingEffectData>();
    }
}
