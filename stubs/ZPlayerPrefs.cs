// Stand-in for ZPlayerPrefs (encrypted PlayerPrefs): kept through PlayerPrefs; the encryption is not rebuilt.
using UnityEngine;

public static class ZPlayerPrefs
{
	public static void Initialize(string password, string salt) { }
	public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
	public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
	public static void Save() { PlayerPrefs.Save(); }
}
