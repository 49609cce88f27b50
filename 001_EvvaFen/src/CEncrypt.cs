namespace EvvaFen
{
    /// <summary>
    /// Encrypts the stored passwords, client secrets and rule files with a key string. The cipher
    /// and the key derivation are the ones CLicense uses.
    /// </summary>
    public static class CEncrypt
    {
        public static string Encrypt(string plainText, string key)
        {
            return CLicense.EncryptTest(plainText, key);
        }

        public static string Decrypt(string encryptedText, string key)
        {
            return CLicense.DecryptTest(encryptedText, key);
        }

        public static string GenerateAPassKey(string passphrase)
        {
            return CLicense.GenerateAPassKey(passphrase);
        }
    }
}
