/*
 * Holds what one youkai list entry displays. Init copies the id and level from a user-owned youkai
 * record and looks up the name and description in the master youkai table by that record's
 * youkai_id.
 */
using UnityEngine;

//妖怪一覧
public class ArtistYoukaiSelectListData
{
	//--------------------------------------------------------------------------
	//	パブリック変数
	//--------------------------------------------------------------------------
	public int Size { get; set; }
	public int ID { get; set; }
	public int Level { get; set; }
	public string Name { get; set; }
	public string Description { get; set; }
	public string SpriteName { get; set;}

	//--------------------------------------------------------------------------
	//	プライベート変数
	//--------------------------------------------------------------------------
	UserYoukai UserYoukaiData;

	//--------------------------------------------------------------------------
	//	プライベート関数
	//--------------------------------------------------------------------------
	internal void Init(UserYoukai userYoukai)
	{

		UserYoukaiData = userYoukai;

		if (UserYoukaiData != null)
		{
		}

		// Init reads userYoukai and the master lookup result without checks, so the record must be
		// non-null and its youkai_id must be present in the table.
		ID = userYoukai.id;
		Level = userYoukai.level;
		var dataYoukai = (MasterData.Youkai)Database<MasterData.Youkai>.Get(userYoukai.youkai_id);
		Name = dataYoukai.Name();
		Description = dataYoukai.Description();
	}
}
