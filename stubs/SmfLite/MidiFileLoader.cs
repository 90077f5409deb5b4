// Stand-in for the SmfLite MIDI file loader (SmfLite.MidiFileLoader): reads a Standard MIDI File with
// NuGet NAudio.Midi's event reader and fills the project's own MidiFileContainer/MidiTrack/MidiEvent/
// TempoEvent. Every event is kept with its delta (in ticks) so running sums give absolute times:
// channel events as (status, data1, data2), a tempo meta event as TempoEvent, other meta events as
// (0xFF, type, 0) and system-exclusive events as (0xF0, 0, 0).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SmfLite
{
	public static class MidiFileLoader
	{
		public static MidiFileContainer Load(byte[] data)
		{
			using (var reader = new BinaryReader(new MemoryStream(data)))
			{
				if (ReadChunkId(reader) != "MThd")
				{
					throw new InvalidDataException("Not a MIDI file (no MThd chunk)");
				}
				long headerLength = ReadBigEndian(reader, 4);
				long headerEnd = reader.BaseStream.Position + headerLength;
				ReadBigEndian(reader, 2);	// format
				int trackCount = (int)ReadBigEndian(reader, 2);
				int division = (int)ReadBigEndian(reader, 2);
				reader.BaseStream.Position = headerEnd;

				var tracks = new List<MidiTrack>();
				while (tracks.Count < trackCount && reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
				{
					string id = ReadChunkId(reader);
					long length = ReadBigEndian(reader, 4);
					long end = reader.BaseStream.Position + length;
					if (id == "MTrk")
					{
						tracks.Add(ReadTrack(reader, end));
					}
					reader.BaseStream.Position = end;
				}
				return new MidiFileContainer(division, tracks);
			}
		}

		static MidiTrack ReadTrack(BinaryReader reader, long end)
		{
			var track = new MidiTrack();
			NAudio.Midi.MidiEvent previous = null;
			while (reader.BaseStream.Position < end)
			{
				// NAudio reads the delta, the status (with running status) and the event's data.
				var e = NAudio.Midi.MidiEvent.ReadNextEvent(reader, previous);
				previous = e;
				track.AddEvent(e.DeltaTime, Convert(e));
				if (e is NAudio.Midi.MetaEvent && ((NAudio.Midi.MetaEvent)e).MetaEventType == NAudio.Midi.MetaEventType.EndTrack)
				{
					break;
				}
			}
			return track;
		}

		static MidiEvent Convert(NAudio.Midi.MidiEvent e)
		{
			var tempo = e as NAudio.Midi.TempoEvent;
			if (tempo != null)
			{
				int us = tempo.MicrosecondsPerQuarterNote;
				return new TempoEvent(new byte[] { (byte)(us >> 16), (byte)(us >> 8), (byte)us });
			}
			var meta = e as NAudio.Midi.MetaEvent;
			if (meta != null)
			{
				return new MidiEvent(0xFF, (byte)meta.MetaEventType, 0);
			}
			if (e is NAudio.Midi.SysexEvent)
			{
				return new MidiEvent(0xF0, 0, 0);
			}
			// Channel messages: status | data1 << 8 | data2 << 16.
			int message = e.GetAsShortMessage();
			return new MidiEvent((byte)message, (byte)(message >> 8), (byte)(message >> 16));
		}

		static string ReadChunkId(BinaryReader reader)
		{
			return Encoding.ASCII.GetString(reader.ReadBytes(4));
		}

		static long ReadBigEndian(BinaryReader reader, int bytes)
		{
			long value = 0;
			for (int i = 0; i < bytes; i++)
			{
				value = (value << 8) | reader.ReadByte();
			}
			return value;
		}
	}
}
