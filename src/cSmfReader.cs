/*
 * Converts a Standard MIDI File into a note CSV. Execute loads Smf/fn.mid, takes note track trk,
 * pairs note-ons with note-offs, converts ticks to milliseconds from tempo and division, and can
 * lay notes out on an x/y grid. It writes one line per recognised note to MusicData/fn/fn.csv. The
 * public fields must be set before Execute; the constructor presets tempo 120, a 5 by 3 grid and
 * grouping on.
 */
using System;
using System.IO;
using UnityEngine;
using SmfLite;

public class cSmfReader{
	public int trk;
	public float tempo;	
	public bool TempoEnabled;	
	public string fn;
	public bool GroupEnabled;
	public int xCol;//x列数
	public int yRow;//y行数

	public cSmfReader(){
		tempo = 120;
		TempoEnabled = true;
		fn = "test";
		GroupEnabled = true;
		xCol = 5;
		yRow = 3;
	}
	/// <summary>
	/// 読み込み実行
	/// </summary>
	public void Execute()
	{
		//ファイル読み込み
		var container = MidiFileLoader.Load( File.ReadAllBytes( "Assets/Editor/MusicDataEditor/Smf/" + fn + ".mid" ) );
		Debug.Log("fn = " + fn);

		//分解能取得
		int division = container.division;
		//テンポ
		if(!TempoEnabled){
			// The tempo is read from track 0 only when TempoEnabled is false, and the first
			// TempoEvent wins; otherwise the preset tempo stands.
			foreach( var pair in container.tracks[0] ) {
				if( pair.midiEvent is TempoEvent ) {
					tempo = ((TempoEvent)pair.midiEvent).Tempo;
					break;
				}
			}
		}
		//ノートトラック取得
		var ltrk = container.tracks[0];
		// An out-of-range trk throws from the indexer; the error is logged and nothing is written.
		try{
			ltrk = container.tracks[trk];
		}catch(Exception){
			Debug.LogError("note track error !");
			return;
		}
		//ノート処理
		int t = 0;

		Debug.Log("bunkainou = " + division);
		Debug.Log("tempo = " + tempo);

		const int noteMax = 1000;
		// Room for 1000 note-ons at first; data grows when full.
		note[] data = new note[noteMax];
		int iMax = 0;
		int lastOn = 0;

		// Index in data of the latest note-on per note number, so a note-off finds its note; unset
		// entries stay 0.
		int[] tmp = new int[128];	//ノート配列

		foreach( var pair in ltrk ) {
			// ステータスコードでNote onかを判定
			if( (pair.midiEvent.status & 0xF0) == 0x90 ) {//ノートイベントの要件は、最上位4ビットが1001のとき＆velocity!=0
				// A note-on with velocity 0 ends the note, like a note-off.
				if(pair.midiEvent.data2 <= 0) {
					data[tmp[pair.midiEvent.data1]].off = t+pair.delta;
				} else {
					note obj;
					obj = new note();
					obj.no = pair.midiEvent.data1;
					obj.on = t+pair.delta;
					obj.off = t;
					if (iMax >= data.Length) Array.Resize(ref data, data.Length * 2);
					data[iMax] = obj;
					// Ticks since the previous event, or since the previous note-on when another event
					// (a note-off, in legato) shares this tick. The grouping below treats 0 as
					// simultaneous with the previous note.
					obj.pos.delta = pair.delta == 0 ? obj.on - lastOn : pair.delta;
					lastOn = obj.on;
					data[iMax] = obj;
					tmp[pair.midiEvent.data1] = iMax++;
				}
			}
			// ステータスコードでNote offかを判定
			else if( (pair.midiEvent.status & 0xF0) == 0x80 )	{//ノートイベントの要件は、最上位4ビットが1000のとき
				data[tmp[pair.midiEvent.data1]].off = t+pair.delta;
			}
			// t is the absolute tick of the previous event, so t + delta is this event's tick.
			t += pair.delta;
		}

		//ms化
		int sh = 1000;
		for (int i = 0; i < iMax; i++) {
			// Scaled by sh before rounding and divided back; e.g. tempo 120 and division 480 turn
			// tick 480 into 500000 / 1000 = 500 ms.
			data [i].on = Mathf.RoundToInt (data [i].on * (60f / tempo * 1000 * sh / division)) / sh;
			data [i].off = Mathf.RoundToInt(data[i].off * (60f / tempo * 1000 * sh / division))/ sh;
		}


//xy の生成処理
		int xc = xCol - 3;
		// Only xCol 3 to 5 and yRow 2 to 4 have tables; the defaults 5 and 3 pick x[2] and y[1].
		int yc = yRow - 2;
		int[][] x = new int[3][];

		x [0] = new int[]{ -500,0,500 };
		x [1] = new int[]{ -600,-200,200,600 };
		x [2] = new int[]{ -700,-350,0,350,700 };


		int[][] y;
		y = new int[3][];

		y[0] = new int[]{ 160,-240 };
		y[1] = new int[]{ 240,-040,-320 };
		y[2] = new int[]{ 300,080,-140,-360 };

		int[][] r;
		r = new int[3][];

		r[0] = new int[]{ 180,090,000 };
		r[1] = new int[]{ 180,135,045,000 };
		r[2] = new int[]{ 180,135,090,045,000 };

		int xt = 0;
		int yt = 0;

		// A note sharing the previous note's tick moves 3 columns right, or wraps the previous
		// note to column 0 of the next row and takes column 3. A gap of four quarter notes or more
		// restarts at 0,0, and other gaps advance columns.
		if(GroupEnabled){
			for (int i = 0; i < iMax; i++) {
				if (data [i].pos.delta == 0) {
					if (xt + 3 >= x [xc].Length) {
						if(++yt >= y[yc].Length)yt = 0;
						data [i - 1].pos.x = 0;
						data[i-1].pos.y = yt;
						xt = 3;
					} else {
						xt += 3;
					}
				} else if (data [i].pos.delta >= division * 4) {
					xt = 0;
					yt = 0;
				} else {
					// One column per sixteenth note; e.g. division 480 and delta 240 give 240 /
					// 120 = 2 columns, wrapping to the next row at the row end.
					int a = data [i].pos.delta / (division / 4);
					xt += a;
					if (xt >= x [xc].Length) {
						xt = 0;
						if(++yt >= y[yc].Length)yt = 0;
					}
				}
				data [i].pos.x = xt;
				data[i].pos.y = yt;
			}
		}

		//ファイル書き出し
		if (!Directory.Exists (Application.dataPath + "/Resources/MusicData/" + fn))
			Directory.CreateDirectory (Application.dataPath + "/Resources/MusicData/" + fn);
		FileInfo fileInfo = new FileInfo( Application.dataPath + "/Resources/MusicData/" + fn + "/" + fn + ".csv" );
		using( StreamWriter sw = fileInfo.CreateText() ) {

			for (int i = 0; i < iMax; i++) {
				// Without grouping each note is written at 0,0 with rotation 0.
				string e = "0" + "," + "0" + "," + "0";
				if (GroupEnabled) {
					int rot = 0;
					// Only notes 89 to 92 get a rotation, taken from r by column.
					if(89 <= data[i].no && data[i].no <= 92) {
						rot = r [xc][data [i].pos.x];
					}
					e = x [xc][data [i].pos.x] + "," +y [yc][data [i].pos.y] + ","+ rot;
				}
					string tag = string.Empty;
					// The note number picks the tag; Waza and Tap lines get off 0, Long keeps its
					// release time, and unlisted notes are skipped.
					if(data[i].no == 65 || data[i].no == 77)	{//SPECIAL
						tag = "tag_Waza";
						data[i].off = 0;
					}else if(((60 <= data[i].no) && (data[i].no <= 64))
						|| (72 <= data[i].no && data[i].no <= 76)){	//Tap
						tag = "tag_Tap";
						data[i].off = 0;
					}else if(((66 <= data[i].no) && (data[i].no <= 68))
						|| (78 <= data[i].no && data[i].no <= 80))	{//Long
						tag = "tag_Long";
					}else if(((69 <= data[i].no) && (data[i].no <= 71))
						|| (69 <= data[i].no && data[i].no <= 71))	{//Flick
						tag = "tag_Flick";
					}else if((data[i].no == 24) || (data[i].no == 36))	{//カウントリセット
						tag = "tag_NumberReset";
						string log = data[i].on + "," + tag;
						Debug.Log (log);
						sw.WriteLine (log);
						continue;
					}else {
						continue;
					}
				// Line format: on ms, tag, off ms, x, y, rotation.
				string log2 = data[i].on + "," + tag + "," + data[i].off + ","+ e;
				Debug.Log (log2);
				sw.WriteLine (log2);
			}

			sw.Flush();
			sw.Close();
		}
	}
	/// <summary>
	/// Note number, on and off times (ticks, then milliseconds after conversion) and grid data.
	/// </summary>
	private struct note{
		public int no;
		public int on;
		public int off;
		public pos pos;
	}
	private struct pos{
		/// <summary>
		/// Ticks from the previous note-on, 0 meaning the same tick; grouping reads this.
		/// </summary>
		public int delta;
		public int x;
		public int y;
	}
}
