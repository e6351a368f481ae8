/*
 * Encrypts and decrypts strings with AES (Rijndael) in ECB mode with PKCS7 padding, using a key
 * made from the UTF-8 bytes of a fixed constant. Encryption turns the UTF-8 text into ciphertext
 * and returns it as Base64, and decryption reverses both steps, so only strings produced with the
 * same key round-trip. Every method catches its own exceptions and reports failure as false or an
 * empty string instead of throwing.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// 加密相关算法
/// </summary>
public class AESEncryption
{
    //AES加密秘钥
    private const string m_Key = "PLACEHOLDER_AES_KEY_32_BYTES_000";

    /// <summary>
    /// 加密，冗余  返回布尔值
    /// </summary>
    public static bool EncrcryptionRBool(string _data)
    {
        // Any exception, such as a null input to Encoding.GetBytes or a key of an unsupported
        // length, lands in the catch and yields false.
        try
        {
            byte[] keyArray = Encoding.UTF8.GetBytes(m_Key);
            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = keyArray;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = rDel.CreateEncryptor();
            byte[] toEncryptArray = Encoding.UTF8.GetBytes(_data);
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            // PKCS7 always adds at least one block of padding, so even an empty input encrypts to
            // 16 bytes and a 24-character Base64 string; true therefore just means no exception
            // was thrown.
            return Convert.ToBase64String(resultArray, 0, resultArray.Length) == string.Empty ? false : true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// 加密，冗余  返回加密结果
    /// </summary>
    public static string EncrcryptionRStr(string _data)
    {
        try
        {
            byte[] keyArray = Encoding.UTF8.GetBytes(m_Key);
            RijndaelManaged rDel = new RijndaelManaged();
            // The Rijndael Key setter accepts only 16, 24 or 32 bytes, so the constant must encode
            // to one of those lengths in UTF-8.
            rDel.Key = keyArray;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = rDel.CreateEncryptor();
            byte[] toEncryptArray = Encoding.UTF8.GetBytes(_data);
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }
        catch
        {
            // Because even empty input encrypts to a non-empty string, an empty result here always
            // means encryption failed.
            return string.Empty;
        }
    }

    /// <summary>
    /// 解密，冗余 返回解密结果
    /// </summary>
    public static string DecryptionRStr(string _encryptData)
    {
        try
        {
            byte[] keyArray = Encoding.UTF8.GetBytes(m_Key);
            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = keyArray;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = rDel.CreateDecryptor();
            // Text that is not valid Base64 throws here, and ciphertext whose length is not a
            // multiple of 16 bytes or whose padding is invalid throws in TransformFinalBlock; both
            // reach the catch.
            byte[] toEncryptArray = Convert.FromBase64String(_encryptData);
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return Encoding.UTF8.GetString(resultArray);
        }
        catch
        {
            Debug.LogError(":解密失败 ");
            // An encrypted empty string also decrypts to an empty string, so an empty return alone
            // does not prove failure.
            return string.Empty;
        }
    }
}
