/*
 * Fills the last-boss medal display once the sprite atlases it needs are ready. Awake starts a
 * coroutine that requests the face and frame atlas categories, polls each frame until both report
 * finished, then calls UpdateContent. UpdateContent gives each medal image the face sprite named
 * at the same index, and every medal base the single frame sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LastBossUIView : MonoBehaviour {


	[SerializeField] private List<Image> MedalImageList;
	[SerializeField] private List<Image> MedalBaseList;

	/// <summary>
	/// The name at position i is the face sprite for MedalImageList[i].
	/// </summary>
	readonly string[] MedalImageNames = new[] { "GuestFace_y167000_himojii", "GuestFace_y140000_murikabe", "GuestFace_y298000_mitsumatanozuchi", "GuestFace_y149000_semimaru", "GuestFace_x351000_daikokaisencho", "GuestFace_y124010_motenusu", "GuestFace_x671000_yamelinjasensei", "GuestFace_y501000_kontan", "GuestFace_x621000_mosomonmon", "GuestFace_y564000_okirakuun", "GuestFace_x601000_galactalian", "GuestFace_y247000_uso", "GuestFace_x471000_prisonbreaker", "GuestFace_y169000_jinmenken", "GuestFace_y174000_wakamekun", "GuestFace_y130000_ungaikyo", "GuestFace_y240000_manwojishi", "GuestFace_y634000_ottamagator", "GuestFace_y685000_brooklyn", "GuestFace_y512000_hanzou", "GuestFace_y645000_oreryu" };
	readonly string MedalBaseName = "GuestMedal_Base_common_col";


	// ---
	// 初期化
	// ---
	void Awake() {
		StartCoroutine( this.Init() );
    }


	private IEnumerator Init() {

		// アトラスデータ取得開始.
		Singleton<AtlasDataManager>.Instance.Init( AtlasDataManager.Category.GuestMedalFace );
		Singleton<AtlasDataManager>.Instance.Init( AtlasDataManager.Category.GuestMedalFrame );

		while( true ) {
			// アトラスデータ取得が終わるまで待つ.
			if( Singleton<AtlasDataManager>.Instance.IsInitEnd( AtlasDataManager.Category.GuestMedalFace ) &&
				Singleton<AtlasDataManager>.Instance.IsInitEnd( AtlasDataManager.Category.GuestMedalFrame ) ) {
				break;
			}

			// Both categories are checked again once per frame until each has finished.
			yield return 0;
		}

		// 表示内容を更新する.
		this.UpdateContent();

		yield break;
	}


	/// <summary>
	/// 表示を更新する.
	/// </summary>
	public void UpdateContent( ) {
		for( int i = 0; i < MedalImageList.Count; i++ ) {
			// Medal images beyond the end of the name array keep their current sprite.
			if( i < this.MedalImageNames.Length ) {
				this.MedalImageList[i].sprite = Singleton<AtlasDataManager>.Instance.GetSprite( AtlasDataManager.Category.GuestMedalFace, MedalImageNames[i] );
			}
		}

		for( int i = 0; i < this.MedalBaseList.Count; i++ ) {
			// Every base gets the same frame sprite, whatever the number of bases.
			this.MedalBaseList[i].sprite = Singleton<AtlasDataManager>.Instance.GetSprite( AtlasDataManager.Category.GuestMedalFrame, MedalBaseName );
		}
	}
}
