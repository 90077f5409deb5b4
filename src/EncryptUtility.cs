/*
 * Packs a byte payload into a self-describing container and unpacks it again. EncryptData puts an
 * optional sum or hash of the plain bytes in front of them. It transforms the result with bit
 * flipping, a seeded XOR stream or passphrase-derived Rijndael (optionally deflated). It then adds
 * a 32-byte header with magic, version, body length, compression type, reserved bytes and salt.
 * DecodeData checks the header and reverses the transform using the stored salt and compression
 * type. Encrypt and check types are not stored, so decoding must be given the same ones used to
 * encode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Ionic.Zlib;
using UnityEngine;


/*
 * 厳密な改ざん対策ではなく、ファイル消失対策が主目的。
 */
internal static class EncryptUtility
{

	/* ----------------------------------------
	 * 定数.
	 */

	internal enum CheckType : byte
	{
		Non			= 0,
		Sum			= 10,
		Md5			= 100,
		Sha256		= 110,
	};

	internal enum CompressType : byte
	{
		Non,
		Deflate			= 10,
	};

	internal enum EncryptType : byte
	{
		Non				= 0,
		BitFlip			= 10,
		XorWithChangeSeed	= 11,
		Rijndael		= 100,
	};


	internal static readonly EncryptType DEFAULT_ENCRYPT_TYPE	= EncryptType.Rijndael;
	internal static readonly CheckType DEFAULT_CHECK_TYPE		= CheckType.Sha256;
	internal static readonly CompressType DEFAULT_COMPRESS_TYPE	= CompressType.Non;


	/// <summary>
	/// Stored integers are little-endian; GetValue and GetBytes reverse the bytes only when the
	/// host order differs.
	/// </summary>
	private static readonly bool USE_LITTLE_ENDIAN = true;


	private static readonly int ENCRYPT_HEAD_MAGIC				= 0x41544144;	// DATA
	private static readonly int ENCRYPT_HEAD_VERSION			= 1;
	/// <summary>
	/// Sized so the whole header is 32 bytes: 4 magic + 4 version + 4 length + 1 compression byte +
	/// 11 reserved + 8 salt.
	/// </summary>
	private static readonly int ENCRYPT_HEAD_RESERVE_LENGTH		= 11;
	/// <summary>
	/// Also the minimum salt length GenerateKeyFromPassphrase accepts.
	/// </summary>
	private static readonly int ENCRYPT_RIJNDAEL_SALT_LENGTH	= 8;


	private static readonly int READ_BUFFER_SIZE				= 10 * 1024;


	/* ----------------------------------------
	 * Serialize代わり.
	 */

	private static int PrimitiveSize(Type type)
	{
		// Only the four widths that GetBytes writes are supported; any other type throws, which
		// keeps reader and writer in step.
		switch (Type.GetTypeCode(type)) {
		case TypeCode.Byte:
			return 1;
		case TypeCode.Int32:
			return 4;
		case TypeCode.UInt32:
			return 4;
		case TypeCode.Int64:
			return 8;
		default:
			throw new Exception("未対応の型. type=" + type);
		}
	}

	/// <summary>
	/// Reads one primitive of T's width at index and advances index past it; e.g. bytes 01 00 00 00
	/// read as int give 1. The result is boxed, so callers cast it back to T, and too few remaining
	/// bytes make Array.Copy throw.
	/// </summary>
	internal static object GetValue<T>(byte[] bin, /* inout */ ref long index)
	{
		long pri_size = PrimitiveSize(typeof(T));

		var buf = new byte[pri_size];
		int src_index = 0;
		System.Array.Copy(bin, index, buf, src_index, pri_size);

		if (BitConverter.IsLittleEndian != USE_LITTLE_ENDIAN) {
			// LittleEndian と BigEndian で順序を逆転して合わせる.
			System.Array.Reverse(buf);
		}

		object value;
		switch (Type.GetTypeCode(typeof(T))) {
		case TypeCode.Byte:
			value = buf[src_index];
			break;
		case TypeCode.Int32:
			value = BitConverter.ToInt32(buf, src_index);
			break;
		case TypeCode.UInt32:
			value = BitConverter.ToUInt32(buf, src_index);
			break;
		case TypeCode.Int64:
			value = BitConverter.ToInt64(buf, src_index);
			break;
		default:
			throw new Exception("未対応の型. type=" + typeof(T));
		}

		index += pri_size;

		return value;
	}

	/// <summary>
	/// Width comes from the runtime type of the boxed value, so callers cast to byte when they want
	/// a single byte; an int argument always yields 4 bytes.
	/// </summary>
	internal static byte[] GetBytes(object value)
	{
		byte[] buf;
		switch (Type.GetTypeCode(value.GetType())) {
		case TypeCode.Byte:
			buf = new byte[] { (byte)value };
			break;
		case TypeCode.Int32:
			buf = BitConverter.GetBytes((int)value);
			break;
		case TypeCode.UInt32:
			buf = BitConverter.GetBytes((uint)value);
			break;
		case TypeCode.Int64:
			buf = BitConverter.GetBytes((Int64)value);
			break;
		default:
			throw new Exception("未対応の型. type=" + value.GetType() + " value=" + value);
		}

		if (BitConverter.IsLittleEndian != USE_LITTLE_ENDIAN) {
			// LittleEndian と BigEndian で順序を逆転して合わせる.
			System.Array.Reverse(buf);
		}

		return buf;
	}

	/* ----------------------------------------
	 * 暗号化と改ざん対策.
	 */

	internal static byte[] EncryptData(byte[] bin)
	{
		return EncryptData(bin, DEFAULT_ENCRYPT_TYPE, DEFAULT_CHECK_TYPE, DEFAULT_COMPRESS_TYPE);
	}

	internal static byte[] EncryptData(byte[] bin, EncryptType encryptType, CheckType checkType, CompressType compressType)
	{
		byte[] buf;

		// Sum計算する時点では非圧縮.
		switch (checkType) {
		// Check bytes are computed over the uncompressed, unencrypted input: 0 bytes for Non, 4
		// for Sum, 16 for Md5, 32 for Sha256.
		case CheckType.Non:
			buf = new byte[] {};
			break;
		case CheckType.Sum:
			int sum = CalcSum(bin);
			buf = GetBytes(sum);
			break;
		case CheckType.Md5:
			var md5 = CalcMd5(bin);
			buf = md5;
			break;
		case CheckType.Sha256:
			var sha256 = CalcSha256(bin);
			buf = sha256;
			break;
		default:
			throw new Exception("EncryptData wrong checkType=" + checkType);
		}

		// Layout before encryption is check bytes followed by payload; DecodeData strips exactly
		// that many leading bytes after decrypting.
		var new_bin = new byte[buf.Length + bin.Length];
		buf.CopyTo(new_bin, 0);
		bin.CopyTo(new_bin, buf.Length);
		bin = new_bin;

		// Compression is only built into the Rijndael stream, so any other encrypt type with
		// compression is rejected before any work is done.
		if ((compressType != CompressType.Non) && (encryptType != EncryptType.Rijndael)) {
			throw new Exception("EncryptData not match compressType=" + compressType + " encryptType=" + encryptType);
		}

		/* Rijndael salt. */
		var salt = new byte[ENCRYPT_RIJNDAEL_SALT_LENGTH];

		// Salt starts as 8 zero bytes; only XorWithChangeSeed and Rijndael fill it with random
		// bytes, and it is written to the header in every case so the decoder can rebuild the same
		// seed or key.
		switch (encryptType) {
		case EncryptType.Non:
			break;
		case EncryptType.BitFlip:
			EncryptAndDecodeDataBitFlip(ref bin);
			break;
		case EncryptType.XorWithChangeSeed:
			EncryptDataXorWithChangeSeed(ref bin, ref salt);
			break;
		case EncryptType.Rijndael:
			bin = EncryptDataRijndael(bin, ref salt, compressType);
			break;
		default:
			throw new Exception("EncryptData wrong encryptType=" + encryptType);
		}

		/*
		 * ヘッダ付き.
		 */
		var stream = new MemoryStream();

		buf = GetBytes(ENCRYPT_HEAD_MAGIC);
		stream.Write(buf, 0, buf.Length);

		buf = GetBytes(ENCRYPT_HEAD_VERSION);
		stream.Write(buf, 0, buf.Length);

		// Length of the transformed body, not of the input. Example: 100 input bytes with Sha256
		// become 132, Rijndael with its default PKCS7 padding makes 144, so the file is 176 bytes.
		buf = GetBytes(bin.Length);
		stream.Write(buf, 0, buf.Length);

		buf = GetBytes((byte)compressType);
		stream.Write(buf, 0, buf.Length);

		// リザーブ.
		buf = new byte[ENCRYPT_HEAD_RESERVE_LENGTH];
		stream.Write(buf, 0, buf.Length);

		if (salt == null) {
			salt = new byte[ENCRYPT_RIJNDAEL_SALT_LENGTH];
		}
		stream.Write(salt, 0, salt.Length);

		stream.Write(bin, 0, bin.Length);

		stream.Close();
		// MemoryStream.ToArray still returns the contents after Close.
		bin = stream.ToArray();

		return bin;
	}

	internal static byte[] DecodeData(byte[] bin)
	{
		return DecodeData(bin, DEFAULT_ENCRYPT_TYPE, DEFAULT_CHECK_TYPE);
	}

	/// <summary>
	/// Inverse of EncryptData; any header, size or check mismatch is logged as a warning and thrown
	/// as an Exception.
	/// </summary>
	internal static byte[] DecodeData(byte[] bin, EncryptType encryptType, CheckType checkType)
	{
		int value;
		long index = 0;

		value = (int)GetValue<int>(bin, ref index);
		if (value != ENCRYPT_HEAD_MAGIC) {
			Debug.LogWarning("DecodeData wrong magic 0x" + Convert.ToString(value, 16) + " != 0x" + Convert.ToString(ENCRYPT_HEAD_MAGIC, 16));
			throw new Exception("DecodeData fail");
		}

		value = (int)GetValue<int>(bin, ref index);
		if (value != ENCRYPT_HEAD_VERSION) {
			Debug.LogWarning("DecodeData wrong version 0x" + Convert.ToString(value, 16) + " != 0x" + Convert.ToString(ENCRYPT_HEAD_VERSION, 16));
			throw new Exception("DecodeData fail");
		}

		value = (int)GetValue<int>(bin, ref index);
		int file_size = value;

		// The compression type is taken from the header, not from the caller.
		value = (byte)GetValue<byte>(bin, ref index);
		var compress_type = (CompressType)value;

		// リザーブはスキップ.
		var reserve_buf = new byte[ENCRYPT_HEAD_RESERVE_LENGTH];
		// Reserved bytes are read past and ignored.
		System.Array.Copy(bin, index, reserve_buf, 0, reserve_buf.Length);
		index += reserve_buf.Length;

		// Rijndael salt.
		var salt = new byte[ENCRYPT_RIJNDAEL_SALT_LENGTH];
		System.Array.Copy(bin, index, salt, 0, salt.Length);
		index += salt.Length;

		// 復号化の前に期待するサイズかチェック.
		long target_size = bin.Length - index;
		// Rejects truncated or extended files before decryption: the header length must equal
		// exactly what follows the salt.
		if (target_size != file_size) {
			Debug.LogWarning("DecodeData wrong size data=" + file_size + " file=" + target_size);
			throw new Exception("DecodeData fail");
		}

		var new_bin = new byte[target_size];
		System.Array.Copy(bin, index, new_bin, 0, new_bin.Length);
		bin = new_bin;

		// The encrypt type comes from the argument, so it must match the one used to encode.
		switch (encryptType) {
		case EncryptType.Non:
			break;
		case EncryptType.BitFlip:
			EncryptAndDecodeDataBitFlip(ref bin);
			break;
		case EncryptType.XorWithChangeSeed:
			DecodeDataXorWithChangeSeed(ref bin, salt);
			break;
		case EncryptType.Rijndael:
			bin = DecodeDataRijndael(bin, salt, compress_type);
			break;
		default:
			Debug.LogWarning("DecodeData wrong encryptType=" + encryptType);
			throw new Exception("DecodeData fail");
		}

		// Index restarts at 0 because the check bytes lead the decrypted buffer.
		index = 0;

		// チェックは複合化した後.
		switch (checkType) {
		case CheckType.Non:
			break;
		case CheckType.Sum:
			// The stored 4-byte sum is compared with CalcSum of the bytes that follow it.
			value = (int)GetValue<int>(bin, ref index);
			int data_sum = value;

			new_bin = new byte[bin.Length - index];
			System.Array.Copy(bin, index, new_bin, 0, new_bin.Length);
			bin = new_bin;

			int file_sum = CalcSum(bin);
			if (data_sum != file_sum) {
				Debug.LogWarning("DecodeData wrong sum data=0x" + Convert.ToString(data_sum, 16) + " file=0x" + Convert.ToString(file_sum, 16));
				throw new Exception("DecodeData fail");
			}
			break;
		case CheckType.Md5:
			// MD5 digests are 16 bytes.
			var data_md5 = new byte[16];
			System.Array.Copy(bin, index, data_md5, 0, data_md5.Length);
			index += data_md5.Length;

			new_bin = new byte[bin.Length - index];
			System.Array.Copy(bin, index, new_bin, 0, new_bin.Length);
			bin = new_bin;

			var file_md5 = CalcMd5(bin);

			if (!Utility.ListEquals(data_md5, file_md5)) {
				Debug.LogWarning("DecodeData wrong hash data=[" + Utility.BytesToHexString(data_md5) + "] file=[" + Utility.BytesToHexString(file_md5) + "]");
				throw new Exception("DecodeData fail");
			}

			break;
		case CheckType.Sha256:
			// 256 / 8 = 32 bytes for a SHA-256 digest.
			var data_sha256 = new byte[256 / 8];
			System.Array.Copy(bin, index, data_sha256, 0, data_sha256.Length);
			index += data_sha256.Length;

			new_bin = new byte[bin.Length - index];
			System.Array.Copy(bin, index, new_bin, 0, new_bin.Length);
			bin = new_bin;

			var file_sha256 = CalcSha256(bin);

			if (!Utility.ListEquals(data_sha256, file_sha256)) {
				Debug.LogWarning("DecodeData wrong hash data=[" + Utility.BytesToHexString(data_sha256) + "] file=[" + Utility.BytesToHexString(file_sha256) + "]");
				throw new Exception("DecodeData fail");
			}

			break;
		default:
			Debug.LogWarning("DecodeData wrong checkType=" + checkType);
			throw new Exception("DecodeData fail");
		}

		return bin;
	}

	internal static int CalcSum(byte[] bin)
	{
		// Plain total of byte values in an int; e.g. bytes 1, 2, 255 give 258.
		int sum = 0;

		foreach (byte b in bin) {
			sum += b;
		}

		return sum;
	}

	internal static byte[] CalcSha256(byte[] bin)
	{
		using (SHA256Managed sha256 = new SHA256Managed()) {
			return sha256.ComputeHash(bin);
		}
	}

	internal static byte[] CalcMd5(byte[] bin)
	{
		using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider()) {
			return md5.ComputeHash(bin);
		}
	}

	private static void EncryptAndDecodeDataBitFlip(ref byte[] bin)
	{
		// Bitwise NOT is its own inverse, so the same method both encodes and decodes.
		for (int i = 0; i < bin.Length; i++) {
			bin[i] = (byte)~bin[i];
		}
	}

	private static void EncryptDataXorWithChangeSeed(ref byte[] bin, ref byte[] salt)
	{
		using (var rng = RandomNumberGenerator.Create()) {
			// Fills all 8 salt bytes, but only salt[0] seeds the stream.
			rng.GetBytes(salt);
		}
		byte seed = salt[0];

		EncryptAndDecodeDataXorWithChangeSeed(ref bin, seed);
	}

	private static void DecodeDataXorWithChangeSeed(ref byte[] bin, byte[] salt)
	{
		byte seed = salt[0];

		EncryptAndDecodeDataXorWithChangeSeed(ref bin, seed);
	}

	private static void EncryptAndDecodeDataXorWithChangeSeed(ref byte[] bin, byte seed)
	{
		for (int i = 0; i < bin.Length; i++) {
			// Linear step modulo 256 taken before each byte: seed 0 yields key bytes 1, 6, 31 and
			// so on. XOR is its own inverse, so running again with the same seed restores the
			// input.
			seed = (byte)(seed * 5 + 1);
			bin[i] = (byte)(bin[i] ^ seed);
		}
	}


	/// <summary>
	/// Supplies the passphrase for key derivation; it is invoked on every Rijndael encode and
	/// decode, and only its setter is reachable from outside the class.
	/// </summary>
	internal static Func<string> EncryptPassphraseFunc
	{
		private get;
		set;
	}

	private static byte[] EncryptDataRijndael(byte[] bin, /* inout */ ref byte[] salt, CompressType compressType)
	{
		var rijndael = new RijndaelManaged();

		using (var rng = RandomNumberGenerator.Create()) {
			// A fresh random salt per call, so encrypting the same input twice gives different
			// output.
			rng.GetBytes(salt);
		}

		byte[] key;
		byte[] iv;
		// With RijndaelManaged defaults of a 256-bit key and 128-bit block, this asks for 32 key
		// bytes and then 16 IV bytes.
		GenerateKeyFromPassphrase(EncryptPassphraseFunc(), salt, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
		rijndael.Key = key;
		rijndael.IV  = iv;

		byte[] ret;

		using (var memory = new MemoryStream()) {
			using (var encryptor = rijndael.CreateEncryptor()) {
				using (var cs = new CryptoStream(memory, encryptor, CryptoStreamMode.Write)) {
					Stream stream;
					switch (compressType) {
					case CompressType.Non:
						stream = cs;
						break;
					case CompressType.Deflate:
						var compress_stream = new DeflateStream(cs, Ionic.Zlib.CompressionMode.Compress);
						stream = compress_stream;
						break;
					default:
						throw new Exception("EncryptData wrong compressType=" + compressType);
					}

					using (stream) {
						stream.Write(bin, 0, bin.Length);

						// Close order matters: the deflate stream must flush its tail into the
						// CryptoStream before cs.Close writes the final padded block, and only
						// then is memory complete for ToArray.
						stream.Close();
						cs.Close();
						encryptor.Dispose();
						memory.Close();

						ret = memory.ToArray();
					}
				}
			}
		}

		rijndael.Clear();

		return ret;
	}

	private static byte[] DecodeDataRijndael(byte[] bin, byte[] salt, CompressType compressType)
	{
		var rijndael = new RijndaelManaged();

		byte[] key;
		byte[] iv;
		GenerateKeyFromPassphrase(EncryptPassphraseFunc(), salt, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
		rijndael.Key = key;
		rijndael.IV  = iv;

		byte[] ret;

		using (var memory = new MemoryStream(bin)) {
			using (var decryptor = rijndael.CreateDecryptor()) {
				using (var cs = new CryptoStream(memory, decryptor, CryptoStreamMode.Read)) {
					Stream stream;
					switch (compressType) {
					case CompressType.Non:
						stream = cs;
						break;
					case CompressType.Deflate:
						var compress_stream = new DeflateStream(cs, Ionic.Zlib.CompressionMode.Decompress);
						stream = compress_stream;
						break;
					default:
						Debug.LogWarning("DecodeData wrong compressType=" + compressType);
						throw new Exception("DecodeData fail");
					}

					using (stream) {
						using (var out_stream = new MemoryStream()) {
							byte[] buf = new byte[READ_BUFFER_SIZE];
							int size;
							// Reads in READ_BUFFER_SIZE chunks until Read returns 0, because the
							// decoded length is not known in advance.
							while ((size = stream.Read(buf, 0, buf.Length)) > 0) {
								out_stream.Write(buf, 0, size);
							}
							out_stream.Close();

							stream.Close();
							cs.Close();
							decryptor.Dispose();
							memory.Close();

							ret = out_stream.ToArray();
						}
					}
				}
			}
		}

		rijndael.Clear();

		return ret;
	}

	private static void GenerateKeyFromPassphrase(string phrase, byte[] salt, int keySize, out byte[] key, int blockSize, out byte[] iv)
	{
		// Guards the 8-byte minimum salt length before key derivation.
		if (salt.Length < 8) {
			throw new Exception("wrong salt length=" + salt.Length);
		}

		// PBKDF2 over passphrase and salt; the IV is the next bytes of the same stream after the
		// key, so both change whenever salt or passphrase does.
		var b = new Rfc2898DeriveBytes(phrase, salt);

		key = b.GetBytes(keySize / 8);
		iv  = b.GetBytes(blockSize / 8);
	}

	/* ----------------------------------------
	 * マスターデータの暗号化.
	 */

	internal static string DecodeMasterData(string text, string passphrase)
	{
		// Decodes Base64, decrypts with the SHA-256 of the UTF-8 passphrase as key (32 bytes) and
		// its MD5 as IV (16 bytes), inflates, and returns UTF-8 text. No header, salt or check
		// bytes are involved, so one passphrase always gives the same key and IV.
		try {
			var bin = Convert.FromBase64String(text);
			var rijndael = new RijndaelManaged();

			var password = System.Text.Encoding.UTF8.GetBytes(passphrase);

			using (var sha256 = new SHA256Managed()) {
				rijndael.Key = sha256.ComputeHash(password);
			}
			using (var md5 = new MD5CryptoServiceProvider()) {
				rijndael.IV = md5.ComputeHash(password);
			}

			byte[] data;
			using (var memory = new MemoryStream(bin)) {
				using (var decryptor = rijndael.CreateDecryptor()) {
					using (var cs = new CryptoStream(memory, decryptor, CryptoStreamMode.Read)) {
						using (var stream = new DeflateStream(cs, Ionic.Zlib.CompressionMode.Decompress)) {
							using (var out_stream = new MemoryStream()) {
								byte[] buf = new byte[READ_BUFFER_SIZE];
								int size;
								while ((size = stream.Read(buf, 0, buf.Length)) > 0) {
									out_stream.Write(buf, 0, size);
								}
								out_stream.Close();

								stream.Close();
								cs.Close();
								decryptor.Dispose();
								memory.Close();

								data = out_stream.ToArray();
							}
						}
					}
				}
			}

			rijndael.Clear();

			return System.Text.Encoding.UTF8.GetString(data);
		} catch (Exception e) {
			// Any failure, including malformed Base64, is logged and rethrown unchanged.
			Debug.LogWarning("DecodeMasterData fail e=" + e);
			throw;
		}
	}
}
