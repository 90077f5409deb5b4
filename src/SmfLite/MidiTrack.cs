/*
 * Stores one track as an ordered list of delta and event pairs; AddEvent appends, while the
 * enumerator and GetAtIndex read back in insertion order.
 */
using System.Collections.Generic;


namespace SmfLite
{
    public class MidiTrack
    {
        public struct DeltaEventPair
        {
            /// <summary>
            /// Ticks since the previous event in the track, not an absolute time; readers sum them
            /// to get positions.
            /// </summary>
            public int delta;
            public MidiEvent midiEvent;


            public DeltaEventPair(int delta, MidiEvent midiEvent)
            {
                this.delta = delta;
                this.midiEvent = midiEvent;
            }


            public override string ToString()
            {
                return "(" + delta + ":" + midiEvent + ")";
            }
        }


        List<DeltaEventPair> sequence;


        public MidiTrack()
        {
            sequence = new List<DeltaEventPair>();
        }


        /// <summary>
        /// Exposes the list's enumerator so foreach can walk a track directly.
        /// </summary>
        public List<DeltaEventPair>.Enumerator GetEnumerator()
        {
            return sequence.GetEnumerator();
        }

        public DeltaEventPair GetAtIndex(int index)
        {
            return sequence[index];
        }


        public override string ToString()
        {
            string str = string.Empty;
            foreach (var pair in sequence)
            {
                str += pair;
            }
            return str;
        }


        public void AddEvent(int delta, MidiEvent midiEvent)
        {
            sequence.Add( new DeltaEventPair(delta, midiEvent) );
        }
    }

}
