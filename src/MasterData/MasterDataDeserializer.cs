/*
 * Turns a named master-data binary into a lookup of rows keyed by id. A caller passes a table name
 * and the raw bytes to DeserializeMasterData. It finds the matching reader in a name-to-method
 * map, which the static constructor builds once, and hands it the bytes. Each reader wraps the
 * bytes in a FlatBuffers ByteBuffer, reads the root object for its schema and walks its List
 * vector, storing every row under that row's Id(). The map is the only shared state: it is filled
 * before any static member is used, and no shown code changes it afterwards, so calls need no
 * set-up order.
 */
using FlatBuffers;
using System.Collections.Generic;
using UnityEngine;
using MasterData;



namespace MasterData
{
	/// <summary>
	/// Every member is static, so the class is used without creating an instance, and its only
	/// state is the dispatch map.
	/// </summary>
	public class MasterDataDeserializer
	{
		/// <summary>
		/// The shape every per-table reader shares is bytes in and rows keyed by id out, which lets
		/// any of them sit as a value in the same map.
		/// </summary>
		private delegate Dictionary<int, Table> DeserializeMethod(byte[] binary);
		/// <summary>
		/// Maps a table name, such as "areas", to its reader. Keys use the default string comparer,
		/// so lookup is exact and case-sensitive: "Areas" or "areas " finds nothing. The field is
		/// assigned only at the end of the static constructor.
		/// </summary>
		private static readonly Dictionary<string, DeserializeMethod> DeserializeMethodList;

		/// <summary>
		/// Returns null when the name is not registered. That differs from the empty dictionary
		/// returned for a registered table whose list has no rows, so callers have to check for
		/// null. A null tableName makes ContainsKey throw ArgumentNullException. Any exception
		/// thrown inside the reader, such as one for a repeated id, propagates to the caller
		/// unchanged.
		/// </summary>
		public static Dictionary<int, Table> DeserializeMasterData(string tableName, byte[] binary)
		{
			if (!DeserializeMethodList.ContainsKey(tableName))
			{
				// An unknown name is neither logged nor raised as an error; it only yields null.
				return null;
			}

			// The log is written only after the name check has passed, so each line marks a
			// deserialisation that actually runs.
			Debug.Log("Deserialize Data: " + tableName);

			// This second lookup by the same key cannot miss, because the map is not changed after
			// the static constructor fills it.
			return DeserializeMethodList[tableName](binary);
		}

		/// <summary>
		/// Reads the "areas" binary. Every reader below repeats these exact steps with its own root
		/// type, so any change to the pattern has to be made in each of them.
		/// </summary>
		private static Dictionary<int, Table> DeserializeAreas(byte[] binary)
		{
			// The buffer is the only input, and the root accessor and row accessors read positions
			// relative to it.
			var buf = new ByteBuffer(binary);
			// Finds the root table through the offset that FlatBuffers keeps at the start of the
			// buffer. This method does not check that the bytes were built for this schema.
			var ft = Areas.GetRootAsAreas(buf);
			// Row count of the root's List vector. A count of zero skips the loop and gives an
			// empty dictionary, not null.
			var len = ft.ListLength();
			// Rows are keyed by Id() rather than by position, so ids need not be contiguous. For
			// example, rows stored in the order 5, 7, 9 give keys 5, 7 and 9, even though their
			// indexes are 0, 1 and 2.
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				// Dictionary.Add throws ArgumentException on a repeated id, for example two rows
				// that both have Id 7. The exception ends the whole call, so no partial table is
				// returned. Each row is stored under the common Table type that the dictionary
				// holds.
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "asset_bundle_hash_androids", using the same steps as
		/// DeserializeAreas.
		/// </summary>
		private static Dictionary<int, Table> DeserializeAssetBundleHashAndroids(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = AssetBundleHashAndroids.GetRootAsAssetBundleHashAndroids(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "asset_bundle_hash_ioss"; its root type is
		/// AssetBundleHashiOSs.
		/// </summary>
		private static Dictionary<int, Table> DeserializeAssetBundleHashiOSs(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = AssetBundleHashiOSs.GetRootAsAssetBundleHashiOSs(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "asset_bundle_version_androids"; a repeated id throws and
		/// ends the call.
		/// </summary>
		private static Dictionary<int, Table> DeserializeAssetBundleVersionAndroids(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = AssetBundleVersionAndroids.GetRootAsAssetBundleVersionAndroids(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "asset_bundle_version_ioss"; an empty list gives an empty
		/// dictionary.
		/// </summary>
		private static Dictionary<int, Table> DeserializeAssetBundleVersionIoss(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = AssetBundleVersionIoss.GetRootAsAssetBundleVersionIoss(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "audience_youkai_ais", keying rows by Id().
		/// </summary>
		private static Dictionary<int, Table> DeserializeAudienceYoukaiAIs(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = AudienceYoukaiAIs.GetRootAsAudienceYoukaiAIs(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "audience_youkai_models", using the same list walk as
		/// DeserializeAreas.
		/// </summary>
		private static Dictionary<int, Table> DeserializeAudienceYoukaiModels(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = AudienceYoukaiModels.GetRootAsAudienceYoukaiModels(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "audience_youkai_parameters"; a repeated id throws.
		/// </summary>
		private static Dictionary<int, Table> DeserializeAudienceYoukaiParameters(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = AudienceYoukaiParameters.GetRootAsAudienceYoukaiParameters(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "audience_youkais", keying rows by Id() and not by
		/// position.
		/// </summary>
		private static Dictionary<int, Table> DeserializeAudienceYoukais(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = AudienceYoukais.GetRootAsAudienceYoukais(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "bgm_playtime_adjustments"; an empty list gives an empty
		/// dictionary.
		/// </summary>
		private static Dictionary<int, Table> DeserializeBgmPlaytimeAdjustments(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = BgmPlaytimeAdjustments.GetRootAsBgmPlaytimeAdjustments(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "game_constants". Its rows are also looked up by Id(), so
		/// each constant row needs a distinct id.
		/// </summary>
		private static Dictionary<int, Table> DeserializeGameConstants(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = GameConstants.GetRootAsGameConstants(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "gp_shops", using the same steps as DeserializeAreas.
		/// </summary>
		private static Dictionary<int, Table> DeserializeGpShops(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = GpShops.GetRootAsGpShops(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "honorifics"; a repeated id throws and ends the call.
		/// </summary>
		private static Dictionary<int, Table> DeserializeHonorifics(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = Honorifics.GetRootAsHonorifics(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered under the key "html_info", without a trailing s, even though
		/// the root type is HtmlInfos.
		/// </summary>
		private static Dictionary<int, Table> DeserializeHtmlInfos(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = HtmlInfos.GetRootAsHtmlInfos(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "initial_items", keying rows by Id().
		/// </summary>
		private static Dictionary<int, Table> DeserializeInitialItems(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = InitialItems.GetRootAsInitialItems(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "instrument_models"; an empty list gives an empty
		/// dictionary.
		/// </summary>
		private static Dictionary<int, Table> DeserializeInstrumentModels(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = InstrumentModels.GetRootAsInstrumentModels(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "items", using the same list walk as DeserializeAreas.
		/// </summary>
		private static Dictionary<int, Table> DeserializeItems(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = Items.GetRootAsItems(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered under the lower-case key "melmezo_rewards"; its root type is
		/// MELMEZORewards.
		/// </summary>
		private static Dictionary<int, Table> DeserializeMELMEZORewards(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = MELMEZORewards.GetRootAsMELMEZORewards(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "live_stages"; a repeated id throws.
		/// </summary>
		private static Dictionary<int, Table> DeserializeLiveStages(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = LiveStages.GetRootAsLiveStages(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "medals", keying rows by Id().
		/// </summary>
		private static Dictionary<int, Table> DeserializeMedals(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = Medals.GetRootAsMedals(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "missions", using the same steps as DeserializeAreas.
		/// </summary>
		private static Dictionary<int, Table> DeserializeMissions(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = Missions.GetRootAsMissions(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "music_achieves"; an empty list gives an empty
		/// dictionary.
		/// </summary>
		private static Dictionary<int, Table> DeserializeMusicAchieves(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = MusicAchieves.GetRootAsMusicAchieves(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "music_details"; a repeated id throws and ends the call.
		/// </summary>
		private static Dictionary<int, Table> DeserializeMusicDetails(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = MusicDetails.GetRootAsMusicDetails(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "music_scores", keying rows by Id() and not by position.
		/// </summary>
		private static Dictionary<int, Table> DeserializeMusicScores(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = MusicScores.GetRootAsMusicScores(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "musics", using the same list walk as DeserializeAreas.
		/// </summary>
		private static Dictionary<int, Table> DeserializeMusics(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = Musics.GetRootAsMusics(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "ng_words"; each row still needs a distinct Id().
		/// </summary>
		private static Dictionary<int, Table> DeserializeNgWords(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = NgWords.GetRootAsNgWords(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "real_money_shops"; a repeated id throws.
		/// </summary>
		private static Dictionary<int, Table> DeserializeRealMoneyShops(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = RealMoneyShops.GetRootAsRealMoneyShops(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "scenarios", keying rows by Id().
		/// </summary>
		private static Dictionary<int, Table> DeserializeScenarios(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = Scenarios.GetRootAsScenarios(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "scripts"; an empty list gives an empty dictionary.
		/// </summary>
		private static Dictionary<int, Table> DeserializeScripts(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = Scripts.GetRootAsScripts(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "stage_achieves", using the same steps as
		/// DeserializeAreas.
		/// </summary>
		private static Dictionary<int, Table> DeserializeStageAchieves(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = StageAchieves.GetRootAsStageAchieves(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "stage_audience_youkais"; a repeated id throws and ends
		/// the call.
		/// </summary>
		private static Dictionary<int, Table> DeserializeStageAudienceYoukais(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = StageAudienceYoukais.GetRootAsStageAudienceYoukais(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "stages", keying rows by Id().
		/// </summary>
		private static Dictionary<int, Table> DeserializeStages(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = Stages.GetRootAsStages(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "texts", using the same list walk as DeserializeAreas.
		/// </summary>
		private static Dictionary<int, Table> DeserializeTexts(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = Texts.GetRootAsTexts(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "youkai_appeal_parameters"; an empty list gives an empty
		/// dictionary.
		/// </summary>
		private static Dictionary<int, Table> DeserializeYoukaiAppealParameters(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = YoukaiAppealParameters.GetRootAsYoukaiAppealParameters(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "youkai_appeals"; a repeated id throws.
		/// </summary>
		private static Dictionary<int, Table> DeserializeYoukaiAppeals(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = YoukaiAppeals.GetRootAsYoukaiAppeals(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "youkai_models", keying rows by Id() and not by position.
		/// </summary>
		private static Dictionary<int, Table> DeserializeYoukaiModels(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = YoukaiModels.GetRootAsYoukaiModels(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "youkai_parameters", using the same steps as
		/// DeserializeAreas.
		/// </summary>
		private static Dictionary<int, Table> DeserializeYoukaiParameters(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = YoukaiParameters.GetRootAsYoukaiParameters(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "youkai_skill_parameters"; a repeated id throws and ends
		/// the call.
		/// </summary>
		private static Dictionary<int, Table> DeserializeYoukaiSkillParameters(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = YoukaiSkillParameters.GetRootAsYoukaiSkillParameters(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "youkai_skills"; an empty list gives an empty dictionary.
		/// </summary>
		private static Dictionary<int, Table> DeserializeYoukaiSkills(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = YoukaiSkills.GetRootAsYoukaiSkills(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}

		/// <summary>
		/// Reads the binary registered as "youkais", the last reader in the map, using the same
		/// list walk as the others.
		/// </summary>
		private static Dictionary<int, Table> DeserializeYoukais(byte[] binary)
		{
			var buf = new ByteBuffer(binary);
			var ft = Youkais.GetRootAsYoukais(buf);
			var len = ft.ListLength();
			var table = new Dictionary<int, Table>();
			for (var i = 0; i < len; i++)
			{
				var data = ft.List(i);
				table.Add(data.Id(), data);
			}
			return table;
		}



		/// <summary>
		/// Runs once, before the first use of DeserializeMasterData or the map. If a name were
		/// repeated, Dictionary.Add would throw and surface as a TypeInitializationException,
		/// leaving the class unusable for the rest of the process.
		/// </summary>
		static MasterDataDeserializer()
		{
			// The map is built in a local and assigned to the field only after all forty names
			// have been added. A name must be added here for DeserializeMasterData to find its
			// reader.
			var dict = new Dictionary<string, DeserializeMethod>();
			dict.Add("areas", DeserializeAreas);
			dict.Add("asset_bundle_hash_androids", DeserializeAssetBundleHashAndroids);
			dict.Add("asset_bundle_hash_ioss", DeserializeAssetBundleHashiOSs);
			dict.Add("asset_bundle_version_androids", DeserializeAssetBundleVersionAndroids);
			dict.Add("asset_bundle_version_ioss", DeserializeAssetBundleVersionIoss);
			dict.Add("audience_youkai_ais", DeserializeAudienceYoukaiAIs);
			dict.Add("audience_youkai_models", DeserializeAudienceYoukaiModels);
			dict.Add("audience_youkai_parameters", DeserializeAudienceYoukaiParameters);
			dict.Add("audience_youkais", DeserializeAudienceYoukais);
			dict.Add("bgm_playtime_adjustments", DeserializeBgmPlaytimeAdjustments);
			dict.Add("game_constants", DeserializeGameConstants);
			dict.Add("gp_shops", DeserializeGpShops);
			dict.Add("honorifics", DeserializeHonorifics);
			// Callers have to pass exactly "html_info" here; "html_infos" returns null.
			dict.Add("html_info", DeserializeHtmlInfos);
			dict.Add("initial_items", DeserializeInitialItems);
			dict.Add("instrument_models", DeserializeInstrumentModels);
			dict.Add("items", DeserializeItems);
			dict.Add("melmezo_rewards", DeserializeMELMEZORewards);
			dict.Add("live_stages", DeserializeLiveStages);
			dict.Add("medals", DeserializeMedals);
			dict.Add("missions", DeserializeMissions);
			dict.Add("music_achieves", DeserializeMusicAchieves);
			dict.Add("music_details", DeserializeMusicDetails);
			dict.Add("music_scores", DeserializeMusicScores);
			dict.Add("musics", DeserializeMusics);
			dict.Add("ng_words", DeserializeNgWords);
			dict.Add("real_money_shops", DeserializeRealMoneyShops);
			dict.Add("scenarios", DeserializeScenarios);
			dict.Add("scripts", DeserializeScripts);
			dict.Add("stage_achieves", DeserializeStageAchieves);
			dict.Add("stage_audience_youkais", DeserializeStageAudienceYoukais);
			dict.Add("stages", DeserializeStages);
			dict.Add("texts", DeserializeTexts);
			dict.Add("youkai_appeal_parameters", DeserializeYoukaiAppealParameters);
			dict.Add("youkai_appeals", DeserializeYoukaiAppeals);
			dict.Add("youkai_models", DeserializeYoukaiModels);
			dict.Add("youkai_parameters", DeserializeYoukaiParameters);
			dict.Add("youkai_skill_parameters", DeserializeYoukaiSkillParameters);
			dict.Add("youkai_skills", DeserializeYoukaiSkills);
			dict.Add("youkais", DeserializeYoukais);

			DeserializeMethodList = dict;
		}
	}
}
