/*
 * Encrypts a string to AES ciphertext and decrypts it back. The caller supplies the key and
 * initialisation vector on every call, so nothing is kept between calls. On the way in, text goes
 * through a StreamWriter into a CryptoStream that writes into a MemoryStream, and decryption reads
 * back through the reverse chain. The Base64String methods only convert around the byte methods,
 * so the same checks and pipeline apply to them.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace DallaVo.Cryptography
{
    public static class AesHelper
    {
	    public static byte[] EncryptStringToBytes(string plainText, byte[] key, byte[] initialisationVector)
        {
			// An empty string is rejected just like null, with ArgumentNullException, so empty
			// text cannot be encrypted.
			if (plainText == null || plainText.Length <= 0)
				throw new ArgumentNullException("plainText");
            if (key == null || key.Length == 0)
                throw new ArgumentNullException("key");
            if (initialisationVector == null || initialisationVector.Length == 0)
                throw new ArgumentNullException("initialisationVector");
            byte[] encrypted;

			using (var aesAlgorithm = Aes.Create())
            {

                // The Key setter accepts only 16, 24 or 32 bytes and the IV setter only 16,
                // throwing CryptographicException otherwise. Mode and padding stay at the Aes
                // defaults, CBC with PKCS7.
                aesAlgorithm.Key = key;
				aesAlgorithm.IV = initialisationVector;

				var encryptor = aesAlgorithm.CreateEncryptor(aesAlgorithm.Key, aesAlgorithm.IV);

                using (var msEncrypt = new MemoryStream())
                {
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (var swEncrypt = new StreamWriter(csEncrypt))
                        {
                            swEncrypt.Write(plainText);
						}
						// This is read only after the StreamWriter is disposed, because closing it
						// flushes the CryptoStream's final padded block. With PKCS7, five bytes of
						// UTF-8 text give 16 bytes out, and exactly 16 bytes give 32.
						encrypted = msEncrypt.ToArray();
					}
				}
			}
			return encrypted;
		}

        public static string DecryptStringFromBytes(byte[] encryptedBytes, byte[] key, byte[] initialisationVector)
        {
	        if (encryptedBytes == null || encryptedBytes.Length == 0)
		        throw new ArgumentNullException("encryptedBytes");
	        if (key == null || key.Length == 0)
		        throw new ArgumentNullException("key");
	        if (initialisationVector == null || initialisationVector.Length == 0)
		        throw new ArgumentNullException("initialisationVector");

	        string decryptedText = null;
            using (var aesAlgorithm = Aes.Create())
            {
                aesAlgorithm.Key = key;
                aesAlgorithm.IV = initialisationVector;

                var decryptor = aesAlgorithm.CreateDecryptor(key, initialisationVector);
                using (var msDecrypt = new MemoryStream(encryptedBytes))
                using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                using (var srDecrypt = new StreamReader(csDecrypt))
                    decryptedText = srDecrypt.ReadToEnd();
            }

            return decryptedText;
		}

		public static Base64String EncryptStringToBase64(string plainText, byte[] key, byte[] initialisationVector)
		{
			return Base64String.FromBytes(EncryptStringToBytes(plainText, key, initialisationVector));
		}

		public static string DecryptStringFromBase64(Base64String base64String, byte[] key, byte[] initialisationVector)
		{
			return DecryptStringFromBytes(base64String.ToBytes(), key, initialisationVector);
		}
	}
}
