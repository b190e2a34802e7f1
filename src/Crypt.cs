/*
 * Encrypts and decrypts strings with one lazily created Rijndael instance shared by both methods.
 * Key and IV come from the caller's key joined to the device's unique identifier, cut or
 * space-padded to the algorithm's key and IV lengths and encoded as ASCII. Text encrypted on one
 * device therefore decrypts only there, with the same key string. Ciphertext travels as Base64.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class Crypt
{
	static SymmetricAlgorithm cryptoService;
	
	static SymmetricAlgorithm mobjCryptoService
	{
		get
		{
			if(cryptoService == null)
			{
				cryptoService = new RijndaelManaged();
			}
			return cryptoService;
		}
	}
	
	/// <summary>
	/// 获取合法的密匙
	/// </summary>
	public static byte[] GetLegalKey(string key)
	{
		string str = key + SystemInfo.deviceUniqueIdentifier;
		// GenerateKey is called only to read the current key length (32 bytes for
		// RijndaelManaged's default 256-bit key). The random key itself is discarded.
		mobjCryptoService.GenerateKey();
		byte[] bytes = mobjCryptoService.Key;
		int len = bytes.Length;
		if (str.Length > len)
		{
			str = str.Substring(0, len);
		}
		else if (str.Length < len)
		{
			str = str.PadRight(len, ' ');
		}
		// ASCII encoding writes one byte per character, with '?' for anything outside ASCII, so
		// the result is exactly len bytes.
		return ASCIIEncoding.ASCII.GetBytes(str);
	}
	
	public static byte[] GetLegalIV(string key)
	{
		string str = key + SystemInfo.deviceUniqueIdentifier;
		// Same scheme as the key, sized to the IV length: 16 bytes for the 128-bit block.
		mobjCryptoService.GenerateIV();
		byte[] bytes = mobjCryptoService.IV;
		int len = bytes.Length;
		if (str.Length > len)
		{
			str = str.Substring(0, len);
		}
		else if (str.Length < len)
		{
			str = str.PadRight(len, ' ');
		}
		return ASCIIEncoding.ASCII.GetBytes(str);
	}
	
	/// <summary>
	/// 加密方法
	/// </summary>
	public static string Encrypt(string Source, string key = "")
	{
		byte[] bytIn = UTF8Encoding.UTF8.GetBytes(Source);
		MemoryStream ms = new MemoryStream();
		mobjCryptoService.Key = GetLegalKey(key);
        mobjCryptoService.IV = GetLegalIV(key);
		ICryptoTransform encrypto = mobjCryptoService.CreateEncryptor();
		CryptoStream cs = new CryptoStream(ms, encrypto, CryptoStreamMode.Write);
		cs.Write(bytIn, 0, bytIn.Length);
		// FlushFinalBlock writes the padded final block. ToArray still returns the data after the
		// stream is closed.
		cs.FlushFinalBlock();
		ms.Close();
		byte[] bytOut = ms.ToArray();
		return Convert.ToBase64String(bytOut);
	}
	
	/// <summary>
	/// 解密方法
	/// </summary>
	public static string Decrypt(string Source, string key = "")
	{
		byte[] bytIn = Convert.FromBase64String(Source);
		MemoryStream ms = new MemoryStream(bytIn, 0, bytIn.Length);
		mobjCryptoService.Key = GetLegalKey(key);
        mobjCryptoService.IV = GetLegalIV(key);
		ICryptoTransform encrypto = mobjCryptoService.CreateDecryptor();
		CryptoStream cs = new CryptoStream(ms, encrypto, CryptoStreamMode.Read);
		// StreamReader reads as UTF-8 by default, which matches the encoding Encrypt used on the
		// plaintext.
		StreamReader sr = new StreamReader(cs);
		string val = sr.ReadToEnd();
		return val;
	}
}
