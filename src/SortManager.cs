/*
 * Comparison functions of the kind used by List.Sort: each returns a negative, zero or positive
 * result for a pair. The CompositeSort overloads compare a first key and fall back to a second
 * one. Descending order comes from swapping the pair before comparing. The other methods order
 * user items by selection, function rank, rarity and id, order audience data by priority and
 * index, or compare by any number of integer keys.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Threading;

internal class SortManager : MonoBehaviour
{
	/// <summary>
	/// Function values in display order. An item's index here is its rank in UserItemSort, so
	/// function 1 sorts after 5. Unlisted functions get index -1 and sort before all listed ones.
	/// </summary>
	static readonly int[] ItemFunctionList = new int[] {2, 3, 4, 5, 1};

	/// <summary>
	/// 昇順/降順を表す定数
	/// </summary>
	internal enum SortedBy
	{
		Ascending = 0,	// 昇順
		Descending		// 降順
	}

	/// <summary>
	/// 対象のソート（２つのキーで複合ソート）
	/// </summary>
	internal static int CompositeSort(int a1, int b1, int a2, int b2, SortedBy key1SortBy = SortedBy.Ascending, SortedBy key2SortBy = SortedBy.Ascending )
	{
		// key1 か key2 が、ソートの設定が降順の場合は、
		// ソートする対象を入れ替えることで、降順を表現する。
		if(key1SortBy == SortedBy.Descending)	{	int temp = b1;	b1 = a1;	a1 = temp;		}
		if(key2SortBy == SortedBy.Descending)	{	int temp = b2;	b2 = a2;	a2 = temp;		}

		// For example, ascending keys 3 and 5 give -1, and equal first keys fall through to the
		// second key.
		int value = Math.Sign(a1 - b1);

		if(value == 0)
		{
			value = Math.Sign(a2 - b2);
		}

		return value;
	}

	/// <summary>
	/// 対象のソート（２つのキーで複合ソート、特定キーの要素を先頭に置く）
	/// </summary>
	internal static int CompositeSort(int a1, int b1, int a2, int b2, int a3, int b3, int spkey, SortedBy key1SortBy = SortedBy.Ascending, SortedBy key2SortBy = SortedBy.Ascending )
	{
		// key1 か key2 が、ソートの設定が降順の場合は、
		// ソートする対象を入れ替えることで、降順を表現する。
		if(key1SortBy == SortedBy.Descending)	{	int temp = b1;	b1 = a1;	a1 = temp;		}
		if(key2SortBy == SortedBy.Descending)	{	int temp = b2;	b2 = a2;	a2 = temp;		}
		// An element whose key3 equals spkey gets the extreme key1 value, so it sorts first in
		// either direction. This happens after the descending swap, so there a's key1 is in b1
		// and b's key1 in a1.
		if( a3 == spkey){
			if(key1SortBy == SortedBy.Descending){
				b1 = int.MaxValue;
			}else{
				a1 = int.MinValue;
			}
		}
		if( b3 == spkey){
			if(key1SortBy == SortedBy.Descending){
				a1 = int.MaxValue;
			}else{
				b1 = int.MinValue;
			}
		}
		
		// CompareTo is used instead of subtraction because a key may now be int.MinValue or
		// MaxValue. For example, ascending with a3 equal to spkey sets a1 to MinValue, so a sorts
		// first.
		int value = a1.CompareTo(b1);
		
		if(value == 0)
		{
			value = Math.Sign(a2 - b2);
		}
		
		return value;
	}

	/// <summary>
	/// 対象のソート（２つのキーで複合ソート）
	/// </summary>
	internal static int CompositeSort(string a1, string b1, int a2, int b2, SortedBy key1SortBy = SortedBy.Ascending, SortedBy key2SortBy = SortedBy.Ascending )
	{
		// key1 か key2 が、ソートの設定が降順の場合は、
		// ソートする対象を入れ替えることで、降順を表現する。
		if(key1SortBy == SortedBy.Descending)	{	string temp = b1;	b1 = a1;	a1 = temp;		}
		if(key2SortBy == SortedBy.Descending)	{	int temp = b2;	b2 = a2;	a2 = temp;		}
		
		// Case-insensitive comparison under the current thread's UI culture, so the order can
		// change with the device language.
		int value = string.Compare(a1, b1, Thread.CurrentThread.CurrentUICulture, System.Globalization.CompareOptions.IgnoreCase);
		
		if(value == 0)
		{
			value = Math.Sign(a2 - b2);
		}
		
		return value;
	}
	internal static int UserItemSort(UserItem a, UserItem b)
	{
		int value;

		MasterData.Item aMded = ItemDatabase.GetDataFromID(a.item_id);
		MasterData.Item bMded = ItemDatabase.GetDataFromID(b.item_id);
		bool aIsSelected = Singleton<UserDataManager>.Instance.IsSelectedUserItemId(a.item_id);
		bool bIsSelected = Singleton<UserDataManager>.Instance.IsSelectedUserItemId(b.item_id);
		// false converts to 0 and true to 1, so unselected items come before selected ones.
		value = Math.Sign(Convert.ToInt32(aIsSelected) - Convert.ToInt32(bIsSelected));
		if(value != 0)
		{
			return value;
		}
		
		int aIndex = Array.IndexOf(ItemFunctionList, aMded.Function());
		int bIndex = Array.IndexOf(ItemFunctionList, bMded.Function());
		value = Math.Sign(aIndex - bIndex);
		if(value != 0)
		{
			return value;
		}
		
		// Ties on function rank fall back to rarity ascending, then item id ascending.
		value = Math.Sign(aMded.Rarity() - bMded.Rarity());
		
		if(value != 0)
		{
			return value;
		}
		
		value = Math.Sign(aMded.Id() - bMded.Id());
		
		return value;
	}

	public static bool IsContainFunctionNumber(int itemID)
	{
		MasterData.Item itemData = Database<MasterData.Item>.Get(itemID);

		for(int i = 0; i < ItemFunctionList.Length; ++i)
		{
			if(ItemFunctionList[i] == itemData.Function()) 
			{
				return true;
			}
		}
		
		// Reached only when the item's function is not in ItemFunctionList.
		Debug.Log("アイテムID " + itemData.Id() + " のカテゴリー番号が見つかりません");
		return false;
	}
	
	internal static int AudienceDataSort(AudienceYoukaiData data1, AudienceYoukaiData data2)
	{
		// Lower MovePriority comes first, with ties broken by Index.
		int value = Math.Sign(data1.MovePriority - data2.MovePriority);

		if(value != 0)
		{
			return value;
		}

		return Math.Sign(data1.Index - data2.Index);
	}

	/// <summary>
	/// Each comparator extracts an integer key, and the first key that differs decides. sortedBy
	/// reverses every key at once. For example, descending on level, levels 3 and 5 give
	/// 5.CompareTo(3) = 1.
	/// </summary>
	internal static int MultiSort<T>(T a1, T a2, SortedBy sortedBy, params Func<T, int>[] comparators)
	{
		for (int i = 0; i < comparators.Length; i++)
		{
			Func<T, int> comparator = comparators[i];
			int result;

			if (sortedBy == SortedBy.Ascending)
			{
				result = comparator(a1).CompareTo(comparator(a2));
			}
			else
			{
				result = comparator(a2).CompareTo(comparator(a1));
			}

			if ( result != 0 )
			{
				return result;
			}
		}

		return 0;
	}
}
