using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Saves objects with the BinaryFormatter, encrypted with AES so the saves can't be edited by hand.
/// Each file holds a fresh IV followed by the encrypted data.
/// </summary>
public static class CryptedFileSaver
{
    private static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("CryptedFileSaver"));

    public static bool IsFileExists(string path)
    {
        return File.Exists(path);
    }

    public static void SaveFileWithBinaryFormater(string path, object obj)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            using (FileStream file = File.Create(path))
            {
                file.Write(aes.IV, 0, aes.IV.Length);
                using (CryptoStream crypto = new CryptoStream(file, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    new BinaryFormatter().Serialize(crypto, obj);
                }
            }
        }
    }

    /// <summary>
    /// Gives null when the file is missing, damaged or holds another type.
    /// </summary>
    public static T LoadFileWithBinaryFormater<T>(string path) where T : class
    {
        try
        {
            using (Aes aes = Aes.Create())
            using (FileStream file = File.OpenRead(path))
            {
                byte[] iv = new byte[aes.IV.Length];
                if (file.Read(iv, 0, iv.Length) != iv.Length) return null;
                aes.Key = key;
                aes.IV = iv;
                using (CryptoStream crypto = new CryptoStream(file, aes.CreateDecryptor(), CryptoStreamMode.Read))
                {
                    return new BinaryFormatter().Deserialize(crypto) as T;
                }
            }
        }
        catch (Exception)
        {
            return null;
        }
    }
}
