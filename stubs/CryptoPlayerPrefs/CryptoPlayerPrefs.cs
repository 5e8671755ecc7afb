// Small working replacement for CryptoPlayerPrefs (a Unity asset that no registry serves): ints,
// floats and int arrays stored encrypted in PlayerPrefs with .NET's own AES. Written from the
// callers in src/, not from the asset.
using System;
using System.Linq;
using ZKWCryptoPlayerPrefs;

public static class CryptoPlayerPrefs
{
	public static int GetInt(string key)
	{
		string value = Crypto.Load(key);
		return value == null ? 0 : int.Parse(value);
	}

	public static void SetInt(string key, int value)
	{
		Crypto.Save(key, value.ToString());
	}

	public static float GetFloat(string key)
	{
		string value = Crypto.Load(key);
		return value == null ? 0f : float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
	}

	public static void SetFloat(string key, float value)
	{
		Crypto.Save(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
	}
}

public static class CryptoPlayerPrefsX
{
	/// <summary>
	/// An empty array when nothing is stored.
	/// </summary>
	public static int[] GetIntArray(string key)
	{
		string value = Crypto.Load(key);
		if (string.IsNullOrEmpty(value))
			return new int[0];
		return value.Split(',').Select(int.Parse).ToArray();
	}

	public static void SetIntArray(string key, int[] value)
	{
		Crypto.Save(key, string.Join(",", value));
	}
}

namespace ZKWCryptoPlayerPrefs
{
	using System.Security.Cryptography;
	using System.Text;
	using UnityEngine;

	/// <summary>
	/// Keys are stored as hashes and values encrypted, both with a fixed application secret.
	/// </summary>
	public static class Crypto
	{
		const string Secret = "runner-game-prefs";

		static string HashKey(string key)
		{
			return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(Secret + key)));
		}

		static Aes Cipher()
		{
			Aes aes = Aes.Create();
			aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(Secret));
			return aes;
		}

		public static void Save(string key, string value)
		{
			using (Aes aes = Cipher())
			{
				aes.GenerateIV();
				byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
				PlayerPrefs.SetString(HashKey(key), Convert.ToBase64String(aes.IV.Concat(data).ToArray()));
			}
		}

		/// <summary>
		/// Null when nothing is stored under the key.
		/// </summary>
		public static string Load(string key)
		{
			if (!PlayerPrefs.HasKey(HashKey(key)))
				return null;
			byte[] stored = Convert.FromBase64String(PlayerPrefs.GetString(HashKey(key)));
			using (Aes aes = Cipher())
				return Encoding.UTF8.GetString(aes.DecryptCbc(stored.Skip(16).ToArray(), stored.Take(16).ToArray()));
		}
	}
}
