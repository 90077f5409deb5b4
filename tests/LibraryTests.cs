// The outside libraries at work through the project's own code: deflate (EncryptUtility), zip (DatabaseManager),
// MIDI (cSmfReader), JSON (LocalApiBase) and billing (PurchaserManager).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class LibraryTests
{
	public LibraryTests()
	{
		TestGame.Fresh();
		EncryptUtility.EncryptPassphraseFunc = () => "passphrase";
	}

	/// <summary>Encrypted and deflated data decodes back to itself, and the deflate really shrank it.</summary>
	[Fact]
	public void DeflatedEncryptionRoundTrips()
	{
		byte[] data = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("save data ", 200)));
		byte[] file = EncryptUtility.EncryptData(data, EncryptUtility.EncryptType.Rijndael, EncryptUtility.CheckType.Sha256, EncryptUtility.CompressType.Deflate);
		Assert.True(file.Length < data.Length / 4);
		Assert.Equal(data, EncryptUtility.DecodeData(file, EncryptUtility.EncryptType.Rijndael, EncryptUtility.CheckType.Sha256));
	}

	/// <summary>A changed byte fails the check made after decoding; deflate is refused without Rijndael.</summary>
	[Fact]
	public void EncryptionRejectsTamperingAndDeflateWithoutRijndael()
	{
		byte[] file = EncryptUtility.EncryptData(new byte[] { 1, 2, 3 }, EncryptUtility.EncryptType.BitFlip, EncryptUtility.CheckType.Md5, EncryptUtility.CompressType.Non);
		file[file.Length - 1] ^= 1;
		Assert.Throws<Exception>(() => EncryptUtility.DecodeData(file, EncryptUtility.EncryptType.BitFlip, EncryptUtility.CheckType.Md5));
		Assert.Throws<Exception>(() => EncryptUtility.EncryptData(new byte[] { 1 }, EncryptUtility.EncryptType.BitFlip, EncryptUtility.CheckType.Sum, EncryptUtility.CompressType.Deflate));
	}

	/// <summary>A zip of tables, as the game server sends it, is read by DatabaseManager's zip path.</summary>
	[Fact]
	public void DatabaseManagerReadsAZipOfTables()
	{
		// Loaded first: each static database fills once, so this manager's Initialize calls add nothing twice.
		TestGame.LoadMasterData();
		var zip = new MemoryStream();
		using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
		{
			foreach (string table in new[] { MusicDatabase.Name, AreaDatabase.Name })
			{
				archive.CreateEntryFromFile(Application.dataPath + "/Resources/Bytes/" + table + ".bytes", table + ".bytes");
			}
		}
		DatabaseManager manager = new GameObject("Zip").AddComponent<DatabaseManager>();
		manager.LoadMasterDataFromBinary(zip.ToArray());
		Assert.Equal<int>(MusicDatabase.GetAllList().Keys, manager.GetList(MusicDatabase.Name).Keys);
		Assert.Equal<int>(AreaDatabase.GetAllList().Keys, manager.GetList(AreaDatabase.Name).Keys);
	}

	/// <summary>Data that is no zip leaves the master data unloaded.</summary>
	[Fact]
	public void BrokenZipLeavesMasterDataUnloaded()
	{
		DatabaseManager manager = new GameObject("Zip").AddComponent<DatabaseManager>();
		manager.LoadMasterDataFromBinary(Encoding.ASCII.GetBytes("no zip at all"));
		Assert.False(manager.DataLoad);
	}

	/// <summary>With TempoEnabled off the file's own tempo (60 BPM) is used, so every time doubles.</summary>
	[Fact]
	public void MidiChartTakesTheFileTempo()
	{
		Assert.Equal("0,tag_Tap,0,350,240,0\n500,tag_Long,1500,700,240,0\n", ConvertMidi(new cSmfReader { TempoEnabled = false }, 0x0F, 0x42, 0x40));
	}

	[Fact]
	public void MidiLegatoNotesFollowEachOther()
	{
		// each note-off shares its tick with the next note-on
		byte[] legato = { 0x00, 0x90, 60, 100, 0x78, 0x80, 60, 64, 0x00, 0x90, 62, 100, 0x78, 0x80, 62, 64, 0x00, 0x90, 64, 100, 0x78, 0x80, 64, 64 };
		Assert.Equal("0,tag_Tap,0,350,240,0\n250,tag_Tap,0,700,240,0\n500,tag_Tap,0,-700,-40,0\n", ConvertMidi(new cSmfReader { TempoEnabled = false }, legato, new byte[] { 0x0F, 0x42, 0x40 }));
	}

	/// <summary>A local-server request's JSON is parsed by LocalApiBase and answered from by its handler.</summary>
	[Fact]
	public void LocalServerParsesTheRequestJson()
	{
		var api = new ApiYoukaiSaveUserUnit();
		IEnumerator send = api.Send(Encoding.UTF8.GetBytes("{\"unit_no\":2,\"name\":\"Band \\u3042\",\"user_youkai_ids\":[5,7,0]}"), null);
		while (send.MoveNext())
		{
		}
		var unit = (IDictionary)api.Receive["user_unit"];
		Assert.Equal(2, unit["unit_no"]);
		Assert.Equal("Band \u3042", unit["name"]);
		Assert.Equal(new[] { 5, 7, 0 }, (int[])unit["user_youkai_ids"]);
	}

	/// <summary>Even a purchase the store reports paid is refused by the game's receipt check: its receipt
	/// carries no signature that verifies.</summary>
	[Fact]
	public void PaidPurchaseFailsTheReceiptCheck()
	{
		TestGame.LoadMasterData();
		Singleton<PurchaserManager>.Instance.SetRestart();
		PurchaserUtility.PurchaserManagerInitialize();
		UnityPurchasing.MarkPaidForTest("test.item.expball");
		try
		{
			Product paid = null;
			Singleton<PurchaserManager>.Instance.BuyProductID("1", p =>
			{
				string receipt, signature;
				PurchaserUtility.AnalysisReceipt(p, out receipt, out signature);
				paid = p;
			}, (p, r) => { });
			Assert.True(EngineHost.RunUntil(() => paid != null, 60));
			Assert.Equal(PurchaserUtility.AnalysisReceiptResult.InvalidReceipt, PurchaserUtility.GetAnalysisReceiptResult());
		}
		finally
		{
			UnityPurchasing.ClearPaidForTest();
		}
	}

	/// <summary>A purchase is refused before the store is set up and for a product it does not sell.</summary>
	[Fact]
	public void PurchaseRefusedBeforeInitAndForUnknownProduct()
	{
		Singleton<PurchaserManager>.Instance.SetRestart();
		Assert.Equal(PurchaserManager.BuyFailureResult.NonInit, Singleton<PurchaserManager>.Instance.BuyProductID("gem_100", p => { }, (p, r) => { }));
		Assert.Equal(PurchaserManager.BuyFailureResult.UnknownItem, InitPurchaser().BuyProductID("gem_999", p => { }, (p, r) => { }));
	}

	private static PurchaserManager InitPurchaser()
	{
		PurchaserManager purchaser = Singleton<PurchaserManager>.Instance;
		purchaser.SetRestart();
		var product = new PurchaserData();
		product.Init("gem_100", "com.example.gem100", 2);
		purchaser.Init(new List<PurchaserData> { product });
		return purchaser;
	}

	/// <summary>cSmfReader on a one-track MIDI file (480 ticks a beat, the given tempo): note 60 (tap) at tick 0
	/// to 120, note 66 (long) at tick 240 to 720. Returns the chart CSV it writes.</summary>
	private static string ConvertMidi(cSmfReader reader, params byte[] tempo)
	{
		return ConvertMidi(reader, new byte[] { 0x00, 0x90, 60, 100, 0x78, 0x80, 60, 64, 0x78, 0x90, 66, 100, 0x83, 0x60, 0x80, 66, 64 }, tempo);
	}

	private static string ConvertMidi(cSmfReader reader, byte[] notes, byte[] tempo)
	{
		byte[] track = new byte[] { 0x00, 0xFF, 0x51, 0x03, tempo[0], tempo[1], tempo[2] }.Concat(notes).Concat(new byte[] { 0x00, 0xFF, 0x2F, 0x00 }).ToArray();
		var midi = new MemoryStream();
		midi.Write(Encoding.ASCII.GetBytes("MThd"));
		midi.Write(new byte[] { 0, 0, 0, 6, 0, 0, 0, 1, 0x01, 0xE0 });
		midi.Write(Encoding.ASCII.GetBytes("MTrk"));
		midi.Write(new byte[] { 0, 0, 0, (byte)track.Length });
		midi.Write(track);

		// The reader reads from the project folder and writes under Application.dataPath: a scratch project.
		string project = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(project + "/Assets/Editor/MusicDataEditor/Smf");
		File.WriteAllBytes(project + "/Assets/Editor/MusicDataEditor/Smf/" + reader.fn + ".mid", midi.ToArray());
		string assets = Application.dataPath;
		string current = Directory.GetCurrentDirectory();
		try
		{
			Directory.SetCurrentDirectory(project);
			EngineHost.Configure(project + "/Assets", null);
			reader.Execute();
		}
		finally
		{
			Directory.SetCurrentDirectory(current);
			EngineHost.Configure(assets, null);
		}
		return File.ReadAllText(project + "/Assets/Resources/MusicData/" + reader.fn + "/" + reader.fn + ".csv");
	}
}
