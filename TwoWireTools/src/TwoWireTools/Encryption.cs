/*
 * Encrypts and decrypts data with AES using 32-byte keys and zero padding. The byte-array
 * overloads copy the key into a 32-byte buffer and use the class's fixed IV. The string overloads
 * take the key as ASCII text and the IV from the caller. Both pairs hand off to private stream
 * workers, which read the input from position 0 and return a new MemoryStream rewound to position
 * 0. Data decrypts only with the same key bytes and IV that encrypted it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TwoWireTools
{
    // This code was taken from https://docs.microsoft.com/en-us/dotnet/api/system.security.cryptography.aes?redirectedfrom=MSDN&view=netframework-4.8
    public class Encryption
    {
        /// <summary>
        /// The fixed 16-byte IV for the byte-array overloads. Data already encrypted with it can
        /// only be decrypted with these same bytes.
        /// </summary>
        private static byte[] bAesInitVector =
        {
            141, 73, 78, 255, 151, 175, 52, 37, 23, 26, 83, 218, 184, 211, 7, 170
        }; //shall not be changed

        public static byte[] Encrypt(byte[] bDecData, byte[] bKey)
        {
            using (var tDecStream = new MemoryStream(bDecData))
            {
                byte[] bKeyData = new byte[32];
                // bKey may be at most 32 bytes. A shorter key is followed by zero bytes up to 32,
                // so a 16-byte key still selects AES-256.
                Buffer.BlockCopy(bKey, 0, bKeyData, 0, bKey.Length);
                return Encrypt(tDecStream, bKeyData, bAesInitVector).ToArray();
            }
        }

        public static MemoryStream Encrypt(MemoryStream tDecMemoryStream, string sKey, byte[] bIV)
        {
            byte[] bKeyData = Encoding.ASCII.GetBytes(sKey);
            // Longer text is cut to 32 bytes and shorter text is filled with zero bytes. For
            // example, a 10-character key becomes those 10 bytes plus 22 zeros.
            Array.Resize(ref bKeyData, 32);
            return Encrypt(tDecMemoryStream, bKeyData, bIV);
        }


        static MemoryStream Encrypt(MemoryStream tDecMemoryStream, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("IV");
            MemoryStream tResultMemoryStream = new MemoryStream();

            // Create an AesManaged object
            // with the specified key and IV.
            using (var aesAlg = new AesManaged())
            {
                aesAlg.Key = Key;
                aesAlg.IV = IV;
                // Zero padding fills the last block with zero bytes, so the output length is the
                // input length rounded up to a multiple of 16. For example, 20 bytes encrypt to
                // 32, while 32 bytes stay 32.
                aesAlg.Padding=PaddingMode.Zeros;
                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                // Create the streams used for encryption.
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        //Write all data to the stream.
                        tDecMemoryStream.Position = 0;
                        tDecMemoryStream.CopyTo(csEncrypt);
                        csEncrypt.FlushFinalBlock();
                        msEncrypt.Position = 0;
                        // Copied out before csEncrypt is disposed, because disposing the
                        // CryptoStream also closes msEncrypt.
                        msEncrypt.CopyTo(tResultMemoryStream);
                    }
                }
            }
            tResultMemoryStream.Position = 0;
            return tResultMemoryStream;
        }

        public static byte[] Decrypt(byte[] bEncData, byte[] bKey)
        {
            using (var tEncStream = new MemoryStream(bEncData))
            {
                byte[] bKeyData = new byte[32];
                // Uses the same 32-byte key layout as Encrypt(byte[], byte[]), so the two derive
                // identical key bytes.
                Buffer.BlockCopy(bKey, 0, bKeyData, 0, bKey.Length);
                return Decrypt(tEncStream, bKeyData, bAesInitVector).ToArray();
            }
        }

        public static MemoryStream Decrypt(MemoryStream tEncMemoryStream, string sKey, byte[] bIV)
        {
            byte[] bKeyData = Encoding.ASCII.GetBytes(sKey);
            // Follows the same key rule as the string Encrypt overload, so both sides derive
            // identical key bytes.
            Array.Resize(ref bKeyData, 32);
            return Decrypt(tEncMemoryStream, bKeyData, bIV);
        }

        static MemoryStream Decrypt(MemoryStream tEncMemoryStream, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("IV");

            MemoryStream tResultMemoryStream = new MemoryStream();
            // Create an AesManaged object with the specified key and IV.
            using (var aesAlg = new AesManaged())
            {
                aesAlg.Key = Key;
                aesAlg.IV = IV;
                // Zero padding removes nothing on decryption, so the fill bytes added by Encrypt
                // come back. A 20-byte input returns as 32 bytes.
                aesAlg.Padding=PaddingMode.Zeros;
                // Create a decryptor to perform the stream transform.
                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);
                tEncMemoryStream.Position = 0;
                // Create the streams used for decryption.
                using (var csDecrypt = new CryptoStream(tEncMemoryStream, decryptor, CryptoStreamMode.Read))
                {
                    // Disposing csDecrypt at the end of this block also closes tEncMemoryStream,
                    // so the caller's stream cannot be read afterwards.
                    csDecrypt.CopyTo(tResultMemoryStream);
                }
            }
            tResultMemoryStream.Position = 0;
            return tResultMemoryStream;
        }
    }
}
