/*
 * Holds one sort choice for the youkai list, level in descending order by default, and hands both
 * fields to ArtistYoukaiSortController.ExecuteSort.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 妖怪一覧の並び替え条件
/// </summary>
[Serializable]
internal class SortData
{
	/// <summary>
	/// 並び替えの項目（ソート画面のボタン順）
	/// </summary>
	internal enum SortKey
	{
		Level = 0,
		Performance,
		Technique,
		HP,
		SkillLevel,
		AppealLevel,
		New,
	}

	internal SortKey SortType = SortKey.Level;
	internal SortManager.SortedBy SortBy = SortManager.SortedBy.Descending;

	public SortData()
	{
	}

	/// <summary>
	/// コピー
	/// </summary>
	public SortData(SortData src)
	{
		// src is read without a null check.
		SortType = src.SortType;
		SortBy = src.SortBy;
	}

	/// <summary>
	/// 条件で並び替えた一覧を返す（条件がnullなら並び替えない）
	/// </summary>
	internal static List<UserYoukai> GetSortedYokaiList(List<UserYoukai> userYoukaiList, SortData sortData)
	{
		// Returns the same list object, unsorted.
		if (sortData == null)
		{
			return userYoukaiList;
		}
		return ArtistYoukaiSortController.ExecuteSort(userYoukaiList, sortData.SortType, sortData.SortBy);
	}
}
