/*
 * Holds a point in time as UTC seconds; subclasses supply a fixed offset applied when converting
 * from and to DateTime. Equality, ordering and subtraction compare the raw seconds, and the JSON
 * form is that long.
 */
using System;


[System.Serializable]
public abstract class UnixTime : IJsonConvertible
{
	/* --------------------------------
	 * 共通処理.
	 */

	protected UnixTime() {}

	protected UnixTime(long second)
	{
		Second = second;
	}

	protected UnixTime(DateTime dateTime)
	{
		// Requires Kind Utc, then subtracts the subclass offset before converting. With a +9h
		// offset an input of 09:00 stores the seconds for 00:00, and ToDateTime adds the offset
		// back.
		if (dateTime.Kind != DateTimeKind.Utc) {
			throw new Exception("not UTC. dateTime=[" + dateTime + "] kind=" + dateTime.Kind);
		}

		dateTime -= GetBaseUtcOffset();
		Second = Utility.DateTimeToUnixTime(dateTime);
	}

	protected UnixTime(UnixTime src)
	{
		Second = src.Second;
	}

	public object ConvertToJson()
	{
		return Second;
	}


	public override string ToString()
	{
		DateTime t = (DateTime)this;
		return t.ToString("yyyy/MM/dd-HH:mm:ss");
	}

	public override bool Equals(object right)
	{
		// Compares Second only, so instances of different subclasses with equal seconds are equal.
		UnixTime r = right as UnixTime;
		if (r == null) {
			return false;
		}

		return Second == r.Second;
	}

	public override int GetHashCode()
	{
		// Logs a warning on every call and falls back to the base object hash.
		UnityEngine.Debug.LogWarning("UnixTime#GetHashCode not supported");
		return base.GetHashCode();
	}


	public static bool operator ==(UnixTime left, UnixTime right)
	{
		if (object.ReferenceEquals(left, null)) {
			if (object.ReferenceEquals(right, null)) {
				return true;
			}
			return false;
		}
		/* ここに処理が来た時点で、左辺がオブジェクトなので通常のメソッド呼び出しで構わない. */
		return left.Equals(right);
	}

	public static bool operator !=(UnixTime left, UnixTime right)
	{
		return !(left == right);
	}

	public static bool operator >=(UnixTime left, UnixTime right)
	{
		// Built on subtraction, so unlike == these ordering operators do not accept null operands.
		var diff = left - right;
		return diff >= 0;
	}

	public static bool operator <=(UnixTime left, UnixTime right)
	{
		var diff = left - right;
		return diff <= 0;
	}

	public static bool operator >(UnixTime left, UnixTime right)
	{
		return ! (left <= right);
	}

	public static bool operator <(UnixTime left, UnixTime right)
	{
		return ! (left >= right);
	}

	public static long operator -(UnixTime left, UnixTime right)
	{
		return left.Second - right.Second;
	}


	public long ToInt64()
	{
		return Second;
	}

	public static explicit operator long(UnixTime src)
	{
		return src.ToInt64();
	}


	/* --------------------------------
	 * 以下、UTCでない型の場合に継承クラスで定義.
	 */

	long Second;		// UTC時刻.

	protected abstract TimeSpan GetBaseUtcOffset();


	public DateTime ToDateTime()
	{
		DateTime t = Utility.UnixTimeToDateTime(Second);
		t += GetBaseUtcOffset();
		return t;
	}

	public static explicit operator DateTime(UnixTime src)
	{
		return src.ToDateTime();
	}
}
