/*
 * Turns strings into Base64 text and back using DES in ECB mode with PKCS7 padding, keyed by the
 * ASCII bytes of one shared static field. Encrypt and Decrypt build the provider the same way, and
 * a round trip only works while both keep the same key and settings.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.IO;

public class Cypher
{
	/// <summary>
	/// DES takes an eight-byte key, so this must stay eight ASCII characters; any change makes text
	/// encrypted under the old key unreadable.
	/// </summary>
	static string solt= "CHANGEME";	// Should be variable to make it more cypher tight.

	public static string Decrypt(string encryptedString)
	{
		var desCryptoServiceProvider = new DESCryptoServiceProvider();
		desCryptoServiceProvider.Mode = CipherMode.ECB;
		desCryptoServiceProvider.Padding = PaddingMode.PKCS7;
		desCryptoServiceProvider.Key = Encoding.ASCII.GetBytes(solt);

		// Input that is not valid Base64 throws here, and a wrong key or corrupt data fails in the
		// decryptor, so callers receive an exception, not a partial string.
		using (var stream = new MemoryStream(System.Convert.FromBase64String(encryptedString)))
		using (var cryptoStream = new CryptoStream(stream, desCryptoServiceProvider.CreateDecryptor(), CryptoStreamMode.Read))
		using (var streamReader = new StreamReader(cryptoStream, Encoding.ASCII))
		{
			return streamReader.ReadToEnd();
		}
	}

	public static string Encrypt(string decryptedString)
	{
		var desCryptoServiceProvider = new DESCryptoServiceProvider();
		desCryptoServiceProvider.Mode = CipherMode.ECB;
		desCryptoServiceProvider.Padding = PaddingMode.PKCS7;
		desCryptoServiceProvider.Key = Encoding.ASCII.GetBytes(solt);

		using (var stream = new MemoryStream())
			using (var cryptoStream = new CryptoStream(stream, desCryptoServiceProvider.CreateEncryptor(), CryptoStreamMode.Write))
		{
			var dataArray = Encoding.Default.GetBytes(decryptedString);

			cryptoStream.Write(dataArray, 0, dataArray.Length);
			// FlushFinalBlock writes the padded last block; reading the stream before it would
			// lose the tail of the data.
			cryptoStream.FlushFinalBlock();

			return System.Convert.ToBase64String(stream.ToArray());
		}
	}
}
