using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The master data: every table loaded by DatabaseManager into its XxxDatabase, and the lookups the jobs rest on.
/// </summary>
public class MasterDataTests
{
	public MasterDataTests()
	{
		TestGame.Fresh();
		TestGame.LoadMasterData();
	}

	[Fact]
	public void EveryTableLoadsIntoItsDatabase()
	{
		Assert.Equal(38, DatabaseManager.AllDatabaseData.Length);
		foreach (DatabaseManager.DatabaseDataStruct table in DatabaseManager.AllDatabaseData)
		{
			// The manager itself goes with EngineHost.Reset; its tables stay in the static databases.
			byte[] bytes = ((UnityEngine.TextAsset)UnityEngine.Resources.Load("Bytes/" + table.Name)).bytes;
			var rows = MasterData.MasterDataDeserializer.DeserializeMasterData(table.Name, bytes);
			// No asset bundle is downloaded, so their version table alone is empty.
			Assert.True(rows.Count > 0 || table.Name == AssetBundleVersionDatabase.Name, table.Name);
			// The Initialize of XxxDatabase fills Database<Record>; each table has its own record type.
			Type database = table.Action.Method.DeclaringType;
			while (!database.IsGenericType)
			{
				database = database.BaseType;
			}
			var list = (System.Collections.IDictionary)database.GetMethod("GetAllList").Invoke(null, null);
			Assert.True(rows.Count == list.Count, table.Name);
		}
	}

	[Fact]
	public void StageAudienceLots()
	{
		List<MasterData.StageAudienceYoukai> lots = StageAudienceYoukaiDatabase.GetListForAudienceTableID(1);
		Assert.Equal(new[] { "101:50", "102:30", "103:20" }, lots.Select(l => l.AudienceYoukaiId() + ":" + l.Weight()).ToArray());

		// Every weighted lot of a table can be drawn and a draw never misses; an empty table draws nothing.
		LocalApiBase api = new ApiCreateUser();
		var drawn = new HashSet<int>();
		for (int i = 0; i < 300; i++)
		{
			drawn.Add(api.GetAudienceYoukaiLot(lots).AudienceYoukaiId());
		}
		Assert.Equal(new[] { 101, 102, 103 }, drawn.OrderBy(id => id).ToArray());
		List<MasterData.StageAudienceYoukai> none = StageAudienceYoukaiDatabase.GetListForAudienceTableID(9);
		Assert.Empty(none);
		Assert.Null(api.GetAudienceYoukaiLot(none));
	}

	[Fact]
	public void NgWords()
	{
		// Found inside a text, ignoring case and kana type.
		Assert.True(NgWordDatabase.FindNgWord("きみはばかだ"));
		Assert.True(NgWordDatabase.FindNgWord("BADWORD"));
		Assert.True(NgWordDatabase.FindNgWord("キミハバカダ"));
		Assert.False(NgWordDatabase.FindNgWord("こんにちは"));
		// A name with a space or symbol is refused; letters, kana and digits pass.
		Assert.True(NgWordDatabase.CheckWord("ユニット 1"));
		Assert.False(NgWordDatabase.CheckWord("ユニット1"));
	}
}
