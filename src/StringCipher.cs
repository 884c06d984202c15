/*
 * Encrypt draws a fresh random salt and IV on every call, so the same text and pass phrase give
 * different output each time. Decrypt reads the salt and IV back from the front of the data,
 * derives the same key from them, and decrypts the rest.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GenericHid
{
	/// <summary>
	/// Symmetric encryption of short strings with a pass phrase: AES with a key derived from the
	/// pass phrase and a random salt. The result is Base64 of salt, IV and cipher text.
	/// </summary>
	public static class StringCipher
	{
		private const int SaltSize = 16;
		private const int Iterations = 1000;

		public static string Encrypt(string plainText, string passPhrase)
		{
			byte[] salt = new byte[SaltSize];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
			{
				rng.GetBytes(salt);
			}
			using (Aes aes = Aes.Create())
			{
				// A 32-byte key selects AES-256. Decrypt must use the same iteration count and key
				// length.
				aes.Key = new Rfc2898DeriveBytes(passPhrase, salt, Iterations).GetBytes(32);
				aes.GenerateIV();
				using (MemoryStream ms = new MemoryStream())
				{
					ms.Write(salt, 0, salt.Length);
					// The salt comes first and the IV second. Decrypt reads them back in this
					// order.
					ms.Write(aes.IV, 0, aes.IV.Length);
					using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
					{
						byte[] plain = Encoding.UTF8.GetBytes(plainText);
						cs.Write(plain, 0, plain.Length);
					}
					return Convert.ToBase64String(ms.ToArray());
				}
			}
		}

		public static string Decrypt(string cipherText, string passPhrase)
		{
			byte[] all = Convert.FromBase64String(cipherText);
			using (Aes aes = Aes.Create())
			{
				byte[] salt = new byte[SaltSize];
				// The AES block size is 128 bits, so the IV is 16 bytes and the cipher text starts
				// at byte 32.
				byte[] iv = new byte[aes.BlockSize / 8];
				Array.Copy(all, 0, salt, 0, salt.Length);
				Array.Copy(all, salt.Length, iv, 0, iv.Length);
				aes.Key = new Rfc2898DeriveBytes(passPhrase, salt, Iterations).GetBytes(32);
				aes.IV = iv;
				int start = salt.Length + iv.Length;
				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					// A wrong pass phrase normally fails the padding check and throws a
					// CryptographicException.
					byte[] plain = decryptor.TransformFinalBlock(all, start, all.Length - start);
					return Encoding.UTF8.GetString(plain);
				}
			}
		}
	}
}
