using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Keyed by AESKeyProvider.Key (empty when unset). From k = that key:
/// AES-256-CBC/PKCS7 with key SHA256(k) and IV MD5(k); RC2-CBC/PKCS7 with key SHA256(k)[0..16) and IV MD5(k)[0..8).
/// </summary>
public class SimpleAES
{
    private static byte[] KeySource => AESKeyProvider.Key ?? new byte[0];

    /// <summary>
    /// UTF-8 text to Base64 cipher text.
    /// </summary>
    public string Encrypt(string text)
    {
        using (Aes aes = CreateAes())
        {
            byte[] plain = Encoding.UTF8.GetBytes(text ?? string.Empty);
            return Convert.ToBase64String(aes.EncryptCbc(plain, aes.IV));
        }
    }

    /// <summary>
    /// Base64 cipher text to text; text that is not ours (bad Base64, wrong key, tampered) gives an empty string.
    /// </summary>
    public string Decrypt(string cipherText)
    {
        try
        {
            using (Aes aes = CreateAes())
            {
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipherText), aes.IV));
            }
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Throws CryptographicException on data not encrypted with the same key.
    /// </summary>
    public byte[] DecryptRC2(byte[] data)
    {
        using (RC2 rc2 = RC2.Create())
        {
            rc2.Key = SHA256.HashData(KeySource).AsSpan(0, 16).ToArray();
            return rc2.DecryptCbc(data, MD5.HashData(KeySource).AsSpan(0, 8).ToArray());
        }
    }

    private static Aes CreateAes()
    {
        Aes aes = Aes.Create();
        aes.Key = SHA256.HashData(KeySource);
        aes.IV = MD5.HashData(KeySource);
        return aes;
    }
}
