/*
 * A MIDI tempo meta event (status 0xFF, type 0x51, length 3) that turns its three bytes into beats
 * per minute.
 */
namespace SmfLite
{
    public class TempoEvent : MidiEvent
    {
		public readonly float Tempo;


        public TempoEvent(byte[] bytes) : base(0xFF, 0x51, 0x03)
		{     
			//テンポの読み込み
			var temp = (bytes[0] << 16) + (bytes[1] << 8) + bytes[2];
			// The bytes give microseconds per quarter note; 500000 gives 60000000 / 500000 = 120,
			// with integer division dropping any fraction.
			Tempo = 60000000 / temp;
        }


        public override string ToString()
        {
            return "[Tempo " + Tempo + "]";
        }
    }

}
