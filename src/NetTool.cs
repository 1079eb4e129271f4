/*
 * Encrypts a string by running single DES over it twice with two different keys. Encode first
 * recovers both keys by Triple DES decrypting the first two keyData entries with the third as
 * passphrase. It then feeds the text to EncryptForDES twice, so the second pass encrypts the
 * Base64 output of the first.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// ツール：ネットワーク
/// </summary>
public class NetTool
{
	private string[] keyData = {"ENCRYPTED_KEY_1_PLACEHOLDER","ENCRYPTED_KEY_2_PLACEHOLDER","MASTER_KEY_PLACEHOLDER"};

	public NetTool()
	{
	}

	public string Encode(string s) {
		string k1 = DES3Decrypt(keyData[0], keyData[2]);
		string k2 = DES3Decrypt(keyData[1], keyData[2]);

		//1回暗号化
		string encryptStr = EncryptForDES(s, k1);

		//2回暗号化
		string encryptTwiceStr = EncryptForDES(encryptStr, k2);

		return encryptTwiceStr;
	}

	private string DES3Decrypt(String strString, String strKey)
	{
		TripleDESCryptoServiceProvider DES3 = new TripleDESCryptoServiceProvider();
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

		// MD5 gives 16 bytes, a valid two-key Triple DES key size, so a passphrase of any length
		// yields a usable key.
		DES3.Key = md5.ComputeHash(Encoding.Default.GetBytes(strKey));
		DES3.Mode = CipherMode.ECB;
		ICryptoTransform DESDecrypt = DES3.CreateDecryptor();

		string result = string.Empty;
		try
		{
			Byte[] Buffer = Convert.FromBase64String(strString);
			result = Encoding.Default.GetString(DESDecrypt.TransformFinalBlock(Buffer, 0, Buffer.Length));
		}
		catch (Exception ex)
		{
			// Invalid Base64 or a padding failure ends up here, with the cause kept as the inner
			// exception.
			throw new Exception("null", ex);
		}

		return result;
	}

	private String EncryptForDES(String message, String key)
	{
		using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
		{
			byte[] inputByteArray = Encoding.UTF8.GetBytes(message);
			// DES takes exactly 8 key bytes, so each recovered key must encode to 8 UTF-8 bytes or
			// this assignment throws.
			des.Key = Encoding.UTF8.GetBytes(key);
			des.IV = Encoding.UTF8.GetBytes(key);
			des.Mode = CipherMode.ECB;
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
			{
				cs.Write(inputByteArray, 0, inputByteArray.Length);
				cs.FlushFinalBlock();
				cs.Close();
			}
			string str = Convert.ToBase64String(ms.ToArray());
			ms.Close();

			return str;
		}
	}
}
