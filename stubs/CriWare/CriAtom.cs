// Stand-in for the CRI ADX2 sound library (CriAtom, CriAtomCueSheet, CriAtomExAcb, CriAtomEx): cue
// sheets and category volumes kept as state; no sound is made.
// A cue sheet's ACB file (or bytes) is read as text: one cue a line, "name" or "name<TAB>lengthMs"
// ('#' starts a comment line). A cue with a length ends that many milliseconds after it starts
// (unless looped); a cue without one plays until it is stopped. A missing ACB file gives a sheet
// with no cues (and a warning).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class CriAtom : MonoBehaviour
{
	static readonly Dictionary<string, CriAtomCueSheet> cueSheets = new Dictionary<string, CriAtomCueSheet>();
	static readonly Dictionary<int, float> categoryVolumes = new Dictionary<int, float>();

	/// <summary>Registers a cue sheet read from an ACB file (a relative path is under CriWare.streamingAssetsPath).</summary>
	public static CriAtomCueSheet AddCueSheet(string name, string acbFile, string awbFile, CriFsBinder binder = null)
	{
		string path = CriWare.ResolvePath(acbFile);
		CriAtomExAcb acb;
		if (path != null && File.Exists(path))
		{
			acb = CriAtomExAcb.Parse(File.ReadAllBytes(path));
		}
		else
		{
			Debug.LogWarning("[CriAtom] ACB file not found: " + path);
			acb = new CriAtomExAcb();
		}
		return Register(new CriAtomCueSheet(name, acbFile, awbFile, acb));
	}

	/// <summary>Registers a cue sheet from ACB bytes already in memory.</summary>
	public static CriAtomCueSheet AddCueSheet(string name, byte[] acbData, string awbFile, CriFsBinder binder = null)
	{
		CriAtomExAcb acb = acbData != null ? CriAtomExAcb.Parse(acbData) : new CriAtomExAcb();
		return Register(new CriAtomCueSheet(name, null, awbFile, acb));
	}

	static CriAtomCueSheet Register(CriAtomCueSheet sheet)
	{
		cueSheets[sheet.name] = sheet;
		return sheet;
	}

	public static void RemoveCueSheet(string name)
	{
		if (name != null)
		{
			cueSheets.Remove(name);
		}
	}

	/// <summary>The registered cue sheet of that name, or null.</summary>
	public static CriAtomCueSheet GetCueSheet(string name)
	{
		CriAtomCueSheet sheet;
		return name != null && cueSheets.TryGetValue(name, out sheet) ? sheet : null;
	}

	public static void SetCategoryVolume(int index, float volume)
	{
		categoryVolumes[index] = volume;
	}

	/// <summary>A category's volume; 1 until it is set.</summary>
	public static float GetCategoryVolume(int index)
	{
		float volume;
		return categoryVolumes.TryGetValue(index, out volume) ? volume : 1.0f;
	}
}

public class CriAtomCueSheet
{
	public string name;
	public string acbFile;
	public string awbFile;
	public CriAtomExAcb acb;

	public CriAtomCueSheet(string name, string acbFile, string awbFile, CriAtomExAcb acb)
	{
		this.name = name;
		this.acbFile = acbFile;
		this.awbFile = awbFile;
		this.acb = acb;
	}
}

/// <summary>The cues of one cue sheet.</summary>
public class CriAtomExAcb
{
	readonly Dictionary<string, CriAtomEx.CueInfo> cues = new Dictionary<string, CriAtomEx.CueInfo>();

	internal static CriAtomExAcb Parse(byte[] data)
	{
		var acb = new CriAtomExAcb();
		string text = Encoding.UTF8.GetString(data);
		int id = 0;
		foreach (string rawLine in text.Split('\n'))
		{
			string line = rawLine.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			string[] parts = line.Split(new[] { '\t', ',' }, 2);
			var info = new CriAtomEx.CueInfo();
			info.id = id++;
			info.name = parts[0].Trim();
			long length;
			info.length = parts.Length > 1 && long.TryParse(parts[1].Trim(), out length) ? length : -1;
			acb.cues[info.name] = info;
		}
		return acb;
	}

	public bool GetCueInfo(string cueName, out CriAtomEx.CueInfo info)
	{
		if (cueName != null && cues.TryGetValue(cueName, out info))
		{
			return true;
		}
		info = new CriAtomEx.CueInfo();
		return false;
	}

	public bool Exists(string cueName)
	{
		return cueName != null && cues.ContainsKey(cueName);
	}
}

/// <summary>File-system binder type of the library (only passed as null here).</summary>
public class CriFsBinder
{
}

public static class CriAtomEx
{
	public struct CueInfo
	{
		public int id;
		public string name;
		/// <summary>Length in milliseconds; -1 when endless.</summary>
		public long length;
	}

	/// <summary>Path of the registered ACF (global sound settings) file, or null.</summary>
	public static string acfPath { get; private set; }

	public static void RegisterAcf(CriFsBinder binder, string acfPath)
	{
		CriAtomEx.acfPath = CriWare.ResolvePath(acfPath);
		if (!File.Exists(CriAtomEx.acfPath))
		{
			Debug.LogWarning("[CriAtomEx] ACF file not found: " + CriAtomEx.acfPath);
		}
	}
}
