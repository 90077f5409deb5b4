/*
 * Collects log messages into a buffer that Flush writes as one Unity log entry, or, when built
 * with dump false, logs each message at once.
 */
using System.Text;
using UnityEngine;

public class DumpLog
{
    private StringBuilder Buffer;

    public DumpLog()
        : this(true)
    {
    }

    public DumpLog(bool dump)
    {
        if (dump)
        {
            this.Buffer = new StringBuilder();
        }
    }

    public void Append(object message)
    {
        if (Buffer != null)
        {
            this.Buffer.Append(message);
            this.Buffer.AppendLine();
        }
        else
        {
            Debug.Log(message);
        }
    }

    public void Flush()
    {
        if (Buffer != null)
        {
            Debug.Log(this.Buffer.ToString());
            // Clearing after the write lets the same instance gather the next batch without
            // repeating earlier lines.
            this.Buffer.Remove(0, this.Buffer.Length);
        }
    }
}
