/*
 * Holds one MIDI event as a status byte and two data bytes, printed as [status in hex, data1,
 * data2].
 */
namespace SmfLite
{
    public class MidiEvent
    {
        public byte status;
        public byte data1;
        public byte data2;


        public MidiEvent(byte status, byte data1, byte data2)
        {
            this.status = status;
            this.data1 = data1;
            this.data2 = data2;
        }


        public override string ToString()
        {
            return "[" + status.ToString("X") + "," + data1 + "," + data2 + "]";
        }
    }

}
