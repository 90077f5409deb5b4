/*
 * Zero-offset UnixTime, so DateTime conversions are plain UTC; explicit casts build one from
 * seconds or from a UTC DateTime.
 */
using System;


[System.Serializable]
public sealed class UnixTimeForUtc : UnixTime
{
	public UnixTimeForUtc() {}

	public UnixTimeForUtc(long second) : base(second) {}

	public UnixTimeForUtc(DateTime dateTime) : base(dateTime) {}

	public UnixTimeForUtc(UnixTimeForUtc src) : base(src) {}


	protected override TimeSpan GetBaseUtcOffset()
	{
		return TimeSpan.Zero;
	}

	public static explicit operator UnixTimeForUtc(long src)
	{
		return new UnixTimeForUtc(src);
	}

	public static explicit operator UnixTimeForUtc(DateTime src)
	{
		return new UnixTimeForUtc(src);
	}
}
