/*
 * Holds three on/off arrays, for attribute, instrument category and rarity, and applies them in
 * GetFilteredYokaiList. A youkai passes only if all three of its flags are on. The copy
 * constructor and the setters clone each array, so two filters never share one.
 */
using System;
using System.Collections.Generic;
using MasterData;

/// <summary>
/// 妖怪一覧の絞り込み条件
/// </summary>
/// <remarks>
/// 属性・楽器・レア度ごとに表示するかどうか。各配列の添字はマスターの値-1。
/// </remarks>
[Serializable]
public class FilterData
{
	/// <summary>属性の数</summary>
	private const int AttributeNum = 3;
	/// <summary>楽器カテゴリの数</summary>
	private const int InstrumentNum = 7;
	/// <summary>レア度の数</summary>
	private const int RarityNum = 4;

	public bool[] Attributes;
	public bool[] Instruments;
	public bool[] Rarities;

	/// <summary>
	/// 全て表示
	/// </summary>
	public FilterData()
	{
		Attributes = NewAllTrue(AttributeNum);
		Instruments = NewAllTrue(InstrumentNum);
		Rarities = NewAllTrue(RarityNum);
	}

	/// <summary>
	/// コピー（配列も複製する）
	/// </summary>
	public FilterData(FilterData src)
	{
		SetFilterAttributes(src.Attributes);
		SetFilterInstruments(src.Instruments);
		SetFilterRarities(src.Rarities);
	}

	public void SetFilterAttributes(bool[] attributes)
	{
		Attributes = (bool[])attributes.Clone();
	}

	public void SetFilterInstruments(bool[] instruments)
	{
		Instruments = (bool[])instruments.Clone();
	}

	public void SetFilterRarities(bool[] rarities)
	{
		Rarities = (bool[])rarities.Clone();
	}

	/// <summary>
	/// 条件に合う妖怪だけの一覧を返す（条件がnullなら絞り込まない）
	/// </summary>
	internal static List<UserYoukai> GetFilteredYokaiList(List<UserYoukai> userYoukaiList, FilterData filterData)
	{
		if (filterData == null)
		{
			// With no filter the result is still a new list, so callers may change it without
			// touching the input.
			return new List<UserYoukai>(userYoukaiList);
		}
		return userYoukaiList.FindAll(userYoukai =>
		{
			Youkai master = YoukaiDatabase.GetDataFromID(userYoukai.youkai_id);
			InstrumentModel instrument = Database<InstrumentModel>.Get(master.InstrumentModelId());
			// Master values start at 1, so attribute 2 reads Attributes[1]; a value of 0, or one
			// above the array length, throws.
			return filterData.Attributes[master.YoukaiAttribute() - 1]
				&& filterData.Instruments[instrument.Category() - 1]
				&& filterData.Rarities[master.Rarity() - 1];
		});
	}

	private static bool[] NewAllTrue(int length)
	{
		bool[] flags = new bool[length];
		for (int i = 0; i < length; i++)
		{
			flags[i] = true;
		}
		return flags;
	}
}
