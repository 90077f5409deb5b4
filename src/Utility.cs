/*
 * Static helpers with no shared state beyond UnixEpoch: conversions between Unix seconds and UTC
 * DateTime, attribute lookups on enum members, reflection checks on types, log formatting of
 * values and byte arrays, and an element-by-element list comparison.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

/// <summary>
/// 汎用処理
/// </summary>
public static class Utility
{
	/// <summary>UNIX時刻の起点（UTC）</summary>
	private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	#region 時刻
	/// <summary>
	/// UNIX時刻（秒）をUTCのDateTimeにする
	/// </summary>
	public static DateTime UnixTimeToDateTime(long unixTime)
	{
		return UnixEpoch.AddSeconds(unixTime);
	}

	/// <summary>
	/// DateTimeをUNIX時刻（秒）にする。Kindは見ずにUTCとして扱う
	/// </summary>
	public static long DateTimeToUnixTime(DateTime dateTime)
	{
		// Kind is dropped by copying the ticks into a UTC value, so a local 09:00 counts as 09:00
		// UTC; the cast truncates toward zero, e.g. 1.9 s after the epoch gives 1 and 1.5 s before
		// it gives -1.
		return (long)(new DateTime(dateTime.Ticks, DateTimeKind.Utc) - UnixEpoch).TotalSeconds;
	}
	#endregion

	#region 属性
	/// <summary>
	/// 列挙値に付いた属性を1つ取得（無ければnull）
	/// </summary>
	public static T GetAttribute<T>(Enum enumValue) where T : Attribute
	{
		T[] attributes = GetAttributes<T>(enumValue);
		return (attributes.Length > 0) ? attributes[0] : null;
	}

	/// <summary>
	/// 列挙値に付いた属性を全て取得（無ければ空配列）
	/// </summary>
	public static T[] GetAttributes<T>(Enum enumValue) where T : Attribute
	{
		// Looks the member up by its ToString name; an undefined number or a combination of flags
		// gives a name with no field, hence the empty array.
		FieldInfo field = enumValue.GetType().GetField(enumValue.ToString());
		if (field == null) {
			return new T[0];
		}
		return (T[])field.GetCustomAttributes(typeof(T), false);
	}
	#endregion

	#region 型
	/// <summary>
	/// 型の既定値（値型は0相当、参照型はnull）
	/// </summary>
	public static object GetDefaultValue(Type t)
	{
		if (t.IsValueType) {
			// A boxed zeroed value, e.g. 0 for int; for a Nullable type the result boxes to null.
			return Activator.CreateInstance(t);
		}
		return null;
	}

	/// <summary>
	/// Nullable&lt;T&gt; か
	/// </summary>
	public static bool IsNullable(Type t)
	{
		return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>);
	}

	/// <summary>
	/// 参照型か
	/// </summary>
	public static bool IsReferenceType(Type t)
	{
		return !t.IsValueType;
	}

	/// <summary>
	/// ログ用の文字列化。nullは"null"、文字列は isQuote なら""で囲む
	/// </summary>
	public static string ToDefaultString(object obj, bool isQuote)
	{
		if (obj == null) {
			return "null";
		}
		string str = Convert.ToString(obj, CultureInfo.InvariantCulture);
		if (isQuote && obj is string) {
			return "\"" + str + "\"";
		}
		return str;
	}
	#endregion

	#region バイト列
	/// <summary>
	/// バイト列を16進文字列にする（小文字）
	/// </summary>
	public static string BytesToHexString(byte[] bytes)
	{
		if (bytes == null) {
			return "null";
		}
		StringBuilder sb = new StringBuilder(bytes.Length * 2);
		foreach (byte b in bytes) {
			// Two lowercase digits per byte, e.g. 10 becomes "0a".
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}

	/// <summary>
	/// 2つのリストの要素が全て等しいか
	/// </summary>
	public static bool ListEquals<T>(IList<T> a, IList<T> b)
	{
		if (a == null || b == null) {
			// Two nulls are equal; one null against a list is not.
			return a == b;
		}
		if (a.Count != b.Count) {
			return false;
		}
		EqualityComparer<T> comparer = EqualityComparer<T>.Default;
		for (int i = 0; i < a.Count; ++i) {
			if (!comparer.Equals(a[i], b[i])) {
				return false;
			}
		}
		return true;
	}
	#endregion
}
