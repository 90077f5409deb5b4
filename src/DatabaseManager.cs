/*
 * Loads every master-data table into memory and then initializes each table's Database subclass.
 * Data comes either from local files or Resources assets through LoadMasterDataFromLocal, or as a
 * zip from the server through LoadMasterDataFromBinary. Both paths fill MasterDataList with table
 * name to id-keyed rows and set DataLoad. InitializeDatabaseAll then runs the Initialize action of
 * every AllDatabaseData entry whose table was loaded, and those actions read their rows back
 * through GetList. Once DataLoad is true, both loaders do nothing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;


/// <summary>
/// マスターデータの管理を行います。マスターデータのテーブル名さえわかれば特定のテーブルの全データを取得可能です。
/// </summary>
sealed class DatabaseManager : Singleton<DatabaseManager>
{
	/// <summary>
	/// データアクセスの方法
	/// </summary>
	public enum DatabaseAccessType : int
	{
		/// <summary>
		/// Reads .bin files from LocalDatabasePath on disk.
		/// </summary>
		LocalAccess = 0,
		/// <summary>
		/// Not handled by LoadMasterDataFromLocal, which does nothing in this state.
		/// </summary>
		ServerAccess,

		/// <summary>
		/// Reads each table from a TextAsset under Resources at LocalServerDatabasePath.
		/// </summary>
		LocalServerAccess,
	}

	/// <summary>
	/// Pairs a table name with the static Initialize that builds that table's Database subclass.
	/// </summary>
	public class DatabaseDataStruct
	{
		public string			Name;
		public Action			Action;
	}

	/// <summary>
	/// Readonly and set only here, so LoadMasterDataFromLocal always takes the Resources branch.
	/// </summary>
	public readonly DatabaseAccessType NowState = DatabaseAccessType.LocalServerAccess;
	/// <summary>
	/// True once MasterDataList holds loaded tables; it gates GetList and stops both loaders from
	/// running again.
	/// </summary>
	public bool DataLoad;

	/// <summary>
	/// Relative to the process working directory; each file name is the table name plus .bin.
	/// </summary>
	readonly string	LocalDatabasePath		= "../../yap_resources/bin/";
	/// <summary>
	/// A Resources.Load path, so the asset name is the table name without an extension.
	/// </summary>
	readonly string	LocalServerDatabasePath	= "Bytes/";

	/// <summary>
	/// InitializeDatabaseAll runs the actions in this order, which matters when one Initialize
	/// reads another table: InitialItemDatabase.Initialize looks up ItemDatabase, which comes
	/// earlier. Names must match the keys in MasterDataList, which for zip data are the entry file
	/// names without extension.
	/// </summary>
	public static readonly DatabaseDataStruct[] AllDatabaseData = new DatabaseDataStruct[]
	{
		new DatabaseDataStruct() { Name=AssetBundleHashDatabase.Name	, Action=AssetBundleHashDatabase.Initialize	},
        new DatabaseDataStruct() { Name=TextDatabase.Name	            , Action=TextDatabase.Initialize	            },
        new DatabaseDataStruct() { Name=GameConstantDatabase.Name	    , Action=GameConstantDatabase.Initialize        },
        new DatabaseDataStruct() { Name=AreaDatabase.Name	            , Action=AreaDatabase.Initialize                },
        new DatabaseDataStruct() { Name=StageDatabase.Name	            , Action=StageDatabase.Initialize               },
        new DatabaseDataStruct() { Name=ItemDatabase.Name	            , Action=ItemDatabase.Initialize                },
        new DatabaseDataStruct() { Name=MusicDatabase.Name	            , Action=MusicDatabase.Initialize               },
        new DatabaseDataStruct() { Name=YoukaiDatabase.Name	            , Action=YoukaiDatabase.Initialize               },
        new DatabaseDataStruct() { Name=YoukaiModelDatabase.Name		, Action=YoukaiModelDatabase.Initialize          },
		new DatabaseDataStruct() { Name=YoukaiAppealDatabase.Name	    , Action=YoukaiAppealDatabase.Initialize         },
		new DatabaseDataStruct() { Name=YoukaiParameterDatabase.Name	, Action=YoukaiParameterDatabase.Initialize      },
		new DatabaseDataStruct() { Name=AudienceYoukaiParameterDatabase.Name, Action=AudienceYoukaiParameterDatabase.Initialize      },
        new DatabaseDataStruct() { Name=AudienceYoukaiDatabase.Name	    , Action=AudienceYoukaiDatabase.Initialize       },
        new DatabaseDataStruct() { Name=AudienceYoukaiModelDatabase.Name, Action=AudienceYoukaiModelDatabase.Initialize   },
		new DatabaseDataStruct() { Name=InstrumentModelDatabase.Name	, Action=InstrumentModelDatabase.Initialize   },
		new DatabaseDataStruct() { Name=HonorificDatabase.Name	        , Action=HonorificDatabase.Initialize         },
        new DatabaseDataStruct() { Name=MusicAchieveDatabase.Name       , Action=MusicAchieveDatabase.Initialize           },
        new DatabaseDataStruct() { Name=StageAchieveDatabase.Name       , Action=StageAchieveDatabase.Initialize           },
        new DatabaseDataStruct() { Name=LiveStageDatabase.Name          , Action=LiveStageDatabase.Initialize              },
        new DatabaseDataStruct() { Name=MusicDetailDatabase.Name        , Action=MusicDetailDatabase.Initialize            },
        new DatabaseDataStruct() { Name=MissionDatabase.Name	        , Action=MissionDatabase.Initialize },
        new DatabaseDataStruct() { Name=AssetBundleVersionDatabase.Name	, Action=AssetBundleVersionDatabase.Initialize      },
        new DatabaseDataStruct() { Name=BgmPlaytimeAdjustmentDatabase.Name	, Action=BgmPlaytimeAdjustmentDatabase.Initialize   },
        new DatabaseDataStruct() { Name=MedalDatabase.Name	            , Action=MedalDatabase.Initialize                   },
        new DatabaseDataStruct() { Name=InitialItemDatabase.Name	    , Action=InitialItemDatabase.Initialize             },
        new DatabaseDataStruct() { Name=ScenarioDatabase.Name	        , Action=ScenarioDatabase.Initialize                },
        new DatabaseDataStruct() { Name=StageAudienceYoukaiDatabase.Name	        , Action=StageAudienceYoukaiDatabase.Initialize                },
        new DatabaseDataStruct() { Name=HtmlInfoDatabase.Name	        , Action=HtmlInfoDatabase.Initialize                },
        new DatabaseDataStruct() { Name=MusicScoreDatabase.Name	        , Action=MusicScoreDatabase.Initialize                }, 
        new DatabaseDataStruct() { Name=GpShopDatabase.Name	        , Action=GpShopDatabase.Initialize                }, 
        new DatabaseDataStruct() { Name=RealMoneyShopDatabase.Name	        , Action=RealMoneyShopDatabase.Initialize                }, 
        new DatabaseDataStruct() { Name=YoukaiSkillDatabase.Name	        , Action=YoukaiSkillDatabase.Initialize                }, 
        new DatabaseDataStruct() { Name=YoukaiSkillParameterDatabase.Name	        , Action=YoukaiSkillParameterDatabase.Initialize                }, 
        new DatabaseDataStruct() { Name=YoukaiAppealParameterDatabase.Name	        , Action=YoukaiAppealParameterDatabase.Initialize                }, 
        new DatabaseDataStruct() { Name=AudienceYoukaiAIDatabase.Name	        , Action=AudienceYoukaiAIDatabase.Initialize                },
        new DatabaseDataStruct() { Name=ScriptDatabase.Name     , Action=ScriptDatabase.Initialize },
        new DatabaseDataStruct() { Name=NgWordDatabase.Name     , Action=NgWordDatabase.Initialize },
        new DatabaseDataStruct() { Name=MELMEZORewardDatabase.Name     , Action=MELMEZORewardDatabase.Initialize },
    };

	/// <summary>
	/// Maps each table name to its rows keyed by id, as returned by
	/// MasterData.MasterDataDeserializer; Add throws if the same name is loaded twice.
	/// </summary>
	Dictionary<string, Dictionary<int, FlatBuffers.Table>> MasterDataList = new Dictionary<string, Dictionary<int, FlatBuffers.Table>>();

    internal DatabaseManager()
    {
    }

    #region DatabaseLoader
    public void LoadMasterDataFromLocal()
    {
        if (NowState == DatabaseAccessType.LocalAccess || NowState == DatabaseAccessType.LocalServerAccess)
        {
            if (DataLoad == false)
            {
                if (NowState == DatabaseAccessType.LocalAccess)
                {
                    // ローカルからそのままマスターデータを取得(unity内のみプレイ用)
                    for (int i=0; i<AllDatabaseData.Length; ++i)
                    {
                        string name = AllDatabaseData[i].Name;

                        // Missing files are skipped here, and InitializeDatabaseAll later counts
                        // them as missing.
                        if (File.Exists(LocalDatabasePath + name + ".bin"))
                        {
                            MasterDataList.Add(name, MasterData.MasterDataDeserializer.DeserializeMasterData(name, File.ReadAllBytes(LocalDatabasePath + name + ".bin")));
                        }
                    }
                }
                else if (NowState == DatabaseAccessType.LocalServerAccess)
                {
                    // 通信しているように見せてからにアクセスするためリソース内のデータにアクセス
                    for (int i = 0; i < AllDatabaseData.Length; ++i)
                    {
                        string name = AllDatabaseData[i].Name;

                        // Every listed table must exist as an asset here, because unlike the file
                        // branch there is no existence check.
                        UnityEngine.TextAsset textAsset = UnityEngine.Resources.Load(LocalServerDatabasePath + name) as UnityEngine.TextAsset;
                        MasterDataList.Add(name, MasterData.MasterDataDeserializer.DeserializeMasterData(name, textAsset.bytes));
                    }
                }

                // Set before InitializeDatabaseAll, which runs no actions while DataLoad is false,
                // and before GetList, which each Initialize reaches through InitializeCommon and
                // which returns null until then.
                DataLoad = true;

                // 全てのデータのインスタンスを作成
                InitializeDatabaseAll();
            }
        }
    }

    /// <summary>
    /// Returns null until a load has finished; after that, an unknown name throws
    /// KeyNotFoundException from the dictionary indexer.
    /// </summary>
    public Dictionary<int, FlatBuffers.Table> GetList(string name)
    {
        if (DataLoad)
        {
            return MasterDataList[name];
        }
        return null;
    }

    // サーバーからマスターデータを取得して解凍
    public void LoadMasterDataFromBinary(byte[] binaryData)
    {
        if (DataLoad == false)
        {
            // Any exception while reading or deserializing leaves DataLoad false, so the
            // InitializeDatabaseAll call that follows runs no actions; tables added before the
            // failure stay in MasterDataList.
            try
            {
                // zipのファイルのみで構成される。バイナリーデータとしては同梱されていないため解凍する。
                ZipConstants.DefaultCodePage = 0;
                // DefaultCodePage, set just above, is a static SharpZipLib setting, so it applies
                // to every later zip read in the process, not only this one.
                MemoryStream ms = new MemoryStream(binaryData);
                ZipInputStream zis = new ZipInputStream(ms);

                ZipEntry zipEntry;

                // GetNextEntry moves the stream to the next entry and returns null after the last
                // one.
                while ((zipEntry = zis.GetNextEntry()) != null)
                {
                    // Example: an entry named items.bin is stored under items, the name
                    // ItemDatabase reads.
                    string name = System.IO.Path.GetFileNameWithoutExtension(zipEntry.Name);

                    // The buffer is sized from the entry's uncompressed Size and filled from the
                    // stream, which decompresses the current entry.
                    byte[] itemBinaryData = new byte[zipEntry.Size];
                    zis.Read(itemBinaryData, 0, itemBinaryData.Length);

                    MasterDataList.Add(name, MasterData.MasterDataDeserializer.DeserializeMasterData(name, itemBinaryData));
                }
                // Reached only when every entry was deserialized and added.
                DataLoad = true;
            }
            catch (Exception e)
            {
                NetworkDefinition.LogError("バイナリーデータを取得できたがマスターデータへの解凍に失敗しました。e=" + e);
            }

            // 全てのデータのインスタンスを作成
            InitializeDatabaseAll();
        }
    }

    private void InitializeDatabaseAll()
    {
        // Does nothing unless a load succeeded.
        if (DataLoad)
        {
            int errorCount = 0;
            for (int i = 0; i < AllDatabaseData.Length; ++i)
            {
                // Example: if two listed names have no loaded table, their actions are skipped,
                // each name is logged, and one warning reports count=2.
                if (MasterDataList.ContainsKey(AllDatabaseData[i].Name))
                {
                    AllDatabaseData[i].Action();
                }
                else
                {
                    UnityEngine.Debug.Log("DataBase Nothing ! = " + AllDatabaseData[i].Name);
                    ++errorCount;
                }
            }
            if (errorCount > 0)
            {
                UnityEngine.Debug.LogWarning("DataBase Initialize Error !! count=" + errorCount);
            }
        }
    }
    #endregion
}
