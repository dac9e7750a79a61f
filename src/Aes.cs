/*
 * Encrypts and decrypts strings with Rijndael in CBC mode with PKCS7 padding, carrying the
 * ciphertext as Base64, and uses this to keep values in Unity PlayerPrefs in encrypted form.
 * Integers go through the class's own static key and IV, strings through the key and IV held in
 * Config, so a value has to be read back with the same pair that wrote it.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

class Aes
{
	public Aes()
	{
	}
	
	private static string dkey = "PLACEHOLDER_KEY1";
	private static string iv = "PLACEHOLDER_IV_1";

	public static string Encrypt(string toEncrypt, string key, string iv)
	{
		// Key and IV are the raw UTF-8 bytes of the strings, so the key must encode to 16, 24 or
		// 32 bytes and the IV to 16 bytes, or the setters below throw.
		byte[] keyArray = UTF8Encoding.UTF8.GetBytes(key);
		byte[] ivArray = UTF8Encoding.UTF8.GetBytes(iv);
		byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);
		
		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		rDel.IV = ivArray;
		rDel.Mode = CipherMode.CBC;
		rDel.Padding = PaddingMode.PKCS7;
		
		ICryptoTransform cTransform = rDel.CreateEncryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
		
		return Convert.ToBase64String(resultArray, 0, resultArray.Length);
	}
	
	public static string Decrypt(string toDecrypt, string key, string iv)
	{
		byte[] keyArray = UTF8Encoding.UTF8.GetBytes(key);
		byte[] ivArray = UTF8Encoding.UTF8.GetBytes(iv);
		// Input has to be Base64 produced by Encrypt with the same key and IV.
		byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);
		
		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		rDel.IV = ivArray;
		rDel.Mode = CipherMode.CBC;
		rDel.Padding = PaddingMode.PKCS7;
		
		ICryptoTransform cTransform = rDel.CreateDecryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
		
		return UTF8Encoding.UTF8.GetString(resultArray);
	}
	
	public static void SetInt(string key, int v)
	{
		// Stores the decimal text of the number, so 42 is encrypted as "42".
		string ck = Aes.Encrypt(v + string.Empty, dkey, iv);
		PlayerPrefs.SetString(key, ck);
	}
	
	public static int GetInt(string key)
	{
		string ckValue = PlayerPrefs.GetString(key);
		string decodeValue = Decrypt(ckValue, dkey, iv);

		if ("skill_306_maxCd".CompareTo(key) == 0){
			Debug.Log("decodeValue=" + decodeValue);
		}

		int intV = 0;
		// TryParse leaves intV at 0 when it fails, so non-numeric decrypted text reads back as 0.
		if (int.TryParse(decodeValue, out intV))
		{
			
		}		
		return intV;

	}

	public static void SetString(string key, string value)
	{
		string ck = Aes.Encrypt(value, Config.UserProfileK, Config.UserProfileV);
		PlayerPrefs.SetString(key, ck);
	}

	public static string GeString(string key)
	{
		string ckValue = PlayerPrefs.GetString(key);
		string decodeValue = Decrypt(ckValue, Config.UserProfileK, Config.UserProfileV);
		// Walks back from the end past '\0' characters: for "ab\0\0" last stops at 1 and the
		// result is "ab".
		int length = decodeValue.Length;
		int last = length - 1;
		for (; last >= 0; last--)
		{
			if (decodeValue[last] != 0)
			{
				break;
			}
		}
		if (last != 0)
		{
			decodeValue = decodeValue.Substring(0, last + 1);
		}
		return decodeValue;
	}
	
}
