/*
 * Static helpers for files and strings. It builds a documents folder path from the application
 * data path, reads and writes whole files, encrypts text with DES to Base64 and back using the
 * static KEY_64 and IV_64 strings, and makes an MD5 hex digest. Encode and Decode must use the
 * same key and IV strings for a round trip to work.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class Utilities
{
    public static string KEY_64 = "<KEY_64>";
    public static string IV_64 = "<IV_64_>";

    public static string GetDocumentPath()
    {
        // Drops the last 5 characters of dataPath, then everything from the last '/', then appends
        // "/Documents/". For example, "/root/app/Data" becomes "/root/app", then "/root", then
        // "/root/Documents/".
        string filePath = UnityEngine.Application.dataPath.Substring(0, UnityEngine.Application.dataPath.Length - 5);
        filePath = filePath.Substring(0, filePath.LastIndexOf('/'));
        return filePath + "/Documents/";
    }

    /// <summary>
    /// This function read the entire file into a byte array
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static byte[] ReadFile(String path)
    {
		ObneTra.Global.DebugLog("Attempting to read file " + path);
		// FileMode.Open requires the file to exist; a missing file throws.
		FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
        byte[] byteData = new byte[(int)fs.Length];
        fs.Read(byteData, 0, (int)fs.Length);
        fs.Close();
        return byteData;
    }

    /// <summary>
    /// Write an entire array of data to disk
    /// </summary>
    /// <param name="path"></param>
    /// <param name="bytes"></param>
    public static void WriteFile(String path, byte[] bytes)
    {
		ObneTra.Global.DebugLog("Attempting to write file " + path);
		String directory = System.IO.Path.GetDirectoryName(path);
        // Creates any missing folders on the path first. FileMode.Create then replaces any
        // existing file.
        Directory.CreateDirectory(directory);

        FileStream fs = new FileStream(path, FileMode.Create);
        fs.Write(bytes, 0, bytes.Length);
        fs.Close();
    }
    
    public static bool FileExists(string path)
    {
        return File.Exists(path);
    }
    
    /// <summary>
    /// Encode a string into 64bit binary data
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static String Encode(String data)
    {
        // DES takes an 8-byte key and IV, so each string must give exactly 8 ASCII bytes or
        // creating the encryptor throws.
        byte[] byKey = System.Text.Encoding.ASCII.GetBytes(KEY_64);
        byte[] byIV = System.Text.Encoding.ASCII.GetBytes(IV_64);

        DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
        MemoryStream ms = new MemoryStream();
        CryptoStream cs = new CryptoStream(ms, cryptoProvider.CreateEncryptor(byKey, byIV), CryptoStreamMode.Write);
        StreamWriter sw = new StreamWriter(cs);
        sw.Write(data);
        sw.Flush();
        // FlushFinalBlock writes the padded last block. It comes after the writer's flush so that
        // all the text reaches the cipher first.
        cs.FlushFinalBlock();
        sw.Flush();
        // GetBuffer can be longer than the data written, so only the first ms.Length bytes are
        // encoded.
        return Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
    }
    
    /// <summary>
    /// Decode a string encoded with Encode()
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static String Decode(String data)
    {
        byte[] byKey = System.Text.Encoding.ASCII.GetBytes(KEY_64);
        byte[] byIV = System.Text.Encoding.ASCII.GetBytes(IV_64);

        byte[] byEnc;
        // Input that is not valid Base64 returns null; errors during decryption are not caught
        // here.
        try
        {
            byEnc = Convert.FromBase64String(data);
        }
        catch
        {
            return null;
        }
        DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
        MemoryStream ms = new MemoryStream(byEnc);
        CryptoStream cs = new CryptoStream(ms, cryptoProvider.CreateDecryptor(byKey, byIV), CryptoStreamMode.Read);
        StreamReader sr = new StreamReader(cs);
        return sr.ReadToEnd();
    }
    
    public static string EncodeMD5(string original)
    {
        System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        // ASCII encoding replaces characters outside ASCII, so different strings that differ only
        // in such characters hash the same.
        byte[] b = System.Text.Encoding.ASCII.GetBytes(original);
        byte[] s = md5.ComputeHash(b);
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < s.Length; ++i)
        {
            // Each of the 16 hash bytes becomes two lowercase hex digits, so 10 becomes "0a", and
            // the result is 32 characters long.
            builder.Append(s[i].ToString("x2"));
        }
        return builder.ToString();
    }
}
