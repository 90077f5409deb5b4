/*
 * Bundles a parsed MIDI file's division (ticks per quarter note, as cSmfReader uses it) with its
 * tracks; ToString prints the division and then each track.
 */
using System.Collections.Generic;


namespace SmfLite
{
    public struct MidiFileContainer
    {
        public int division;
        public List<MidiTrack> tracks;


        public MidiFileContainer(int division, List<MidiTrack> tracks)
        {
            this.division = division;
            this.tracks = tracks;
        }


        public override string ToString()
        {
            string str = division.ToString() + ",";
            foreach (var track in tracks)
            {
                str += track;
            }
            return str;
        }
    }

}
