using System;
using System.IO;
using System.Security.Cryptography;
using BrimeTor.UI.Dialog;
using ICSharpCode.SharpZipLib.Zip;

namespace BrimeTor.Util
{
    /// <summary>
    /// The protected zip package of a signed document. SaveAsZipFile packs three files named after
    /// the PDF: the PDF encrypted with a fresh AES-256 key (.pdf), that key (.key) and the check
    /// table (.json) holding the SHA-256 of the encrypted PDF, itself encrypted with the key.
    /// Opening unpacks the package, checks the hash and decrypts the PDF to the temp folder.
    /// </summary>
    public class ZipHelper
    {
        private class CheckTable
        {
            public string FileName;
            public string Hash;
        }

        public static bool SaveAsZipFile(string zipFile, string pdfFile)
        {
            try
            {
                string name = Path.GetFileNameWithoutExtension(pdfFile);
                byte[] key = new byte[32];
                byte[] iv = new byte[16];
                using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                {
                    rng.GetBytes(key);
                    rng.GetBytes(iv);
                }
                byte[] encrypted = Aes(File.ReadAllBytes(pdfFile), key, iv, true);
                byte[] hash;
                using (SHA256 sha = SHA256.Create())
                {
                    hash = sha.ComputeHash(encrypted);
                }
                CheckTable table = new CheckTable { FileName = name + ".pdf", Hash = Convert.ToBase64String(Aes(hash, key, iv, true)) };
                byte[] keyData = new byte[48];
                Array.Copy(key, 0, keyData, 0, 32);
                Array.Copy(iv, 0, keyData, 32, 16);

                using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipFile)))
                {
                    zip.SetLevel(6);
                    AddEntry(zip, name + ".pdf", encrypted);
                    AddEntry(zip, name + ".key", System.Text.Encoding.ASCII.GetBytes(Convert.ToBase64String(keyData)));
                    AddEntry(zip, name + ".json", System.Text.Encoding.UTF8.GetBytes(JsonHelper.SerializeObject(table)));
                    zip.Finish();
                }
                return true;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("SaveAsZipFile", ex);
                return false;
            }
        }

        public static void UnZip(string zipFile, string destDir)
        {
            if (!Directory.Exists(destDir))
            {
                Directory.CreateDirectory(destDir);
            }
            new FastZip().ExtractZip(zipFile, destDir, null);
        }

        /// <summary>
        /// The first file in dir (subfolders included) with the given extension, or null.
        /// </summary>
        public static string GetFileFromDir(string dir, string extension)
        {
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
            {
                if (string.Equals(Path.GetExtension(file), extension, StringComparison.OrdinalIgnoreCase))
                {
                    return file;
                }
            }
            return null;
        }

        /// <summary>
        /// 0 when the PDF matches its check table; -2 no check file, -3 no hash in the table, -4
        /// the hash cannot be decrypted with the key, -1 the PDF does not match.
        /// </summary>
        public static int VerifyFileHash(string hashPath, string pdfPath, string keyPath)
        {
            if (string.IsNullOrEmpty(hashPath) || !File.Exists(hashPath))
            {
                return -2;
            }
            CheckTable table;
            try
            {
                table = JsonHelper.DeserializeJsonToObject<CheckTable>(File.ReadAllText(hashPath));
            }
            catch (Exception)
            {
                table = null;
            }
            if (table == null || string.IsNullOrEmpty(table.Hash))
            {
                return -3;
            }
            byte[] expected;
            try
            {
                byte[] key, iv;
                ReadKey(keyPath, out key, out iv);
                expected = Aes(Convert.FromBase64String(table.Hash), key, iv, false);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("VerifyFileHash", ex);
                return -4;
            }
            try
            {
                byte[] actual;
                using (SHA256 sha = SHA256.Create())
                {
                    actual = sha.ComputeHash(File.ReadAllBytes(pdfPath));
                }
                if (actual.Length != expected.Length)
                {
                    return -1;
                }
                for (int i = 0; i < actual.Length; i++)
                {
                    if (actual[i] != expected[i])
                    {
                        return -1;
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("VerifyFileHash", ex);
                return -1;
            }
        }

        /// <summary>
        /// Decrypts the package's PDF into the temp folder and returns its path; "" on failure.
        /// </summary>
        public static string OpenEncryFile(string pdfPath, string keyPath)
        {
            try
            {
                byte[] key, iv;
                ReadKey(keyPath, out key, out iv);
                byte[] plain = Aes(File.ReadAllBytes(pdfPath), key, iv, false);
                string dir = AppPreferences.TempFolder;
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.GetTempPath();
                }
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                string target = Path.Combine(dir, Path.GetFileName(pdfPath));
                File.WriteAllBytes(target, plain);
                return target;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("OpenEncryFile", ex);
                return "";
            }
        }

        private static void ReadKey(string keyPath, out byte[] key, out byte[] iv)
        {
            byte[] keyData = Convert.FromBase64String(File.ReadAllText(keyPath).Trim());
            key = new byte[32];
            iv = new byte[16];
            Array.Copy(keyData, 0, key, 0, 32);
            Array.Copy(keyData, 32, iv, 0, 16);
        }

        private static void AddEntry(ZipOutputStream zip, string name, byte[] data)
        {
            ZipEntry entry = new ZipEntry(name);
            entry.DateTime = DateTime.Now;
            entry.Size = data.Length;
            zip.PutNextEntry(entry);
            zip.Write(data, 0, data.Length);
            zip.CloseEntry();
        }

        private static byte[] Aes(byte[] data, byte[] key, byte[] iv, bool encrypt)
        {
            using (System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create())
            {
                aes.Key = key;
                aes.IV = iv;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                {
                    return transform.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }
    }
}
