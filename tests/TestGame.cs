// Shared set-up of the tests: a clean engine with its own save folder, and the master data loaded once per run
// (the project's database tables are static, so a second load would add every row twice).
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
	private static bool masterDataLoaded;

	/// <summary>Destroys every object, clears the engine's state and gives it an empty save folder.</summary>
	public static string Fresh()
	{
		EngineHost.Reset();
		string save = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(save);
		EngineHost.Configure(null, save);
		return save;
	}

	/// <summary>Loads the master data through the project's own load path, once per run.</summary>
	public static void LoadMasterData()
	{
		if (!masterDataLoaded)
		{
			Singleton<DatabaseManager>.Instance.LoadMasterDataFromLocal();
			masterDataLoaded = true;
		}
	}
}
