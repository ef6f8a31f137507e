using System;
using System.Security.Cryptography;
using System.Text;

namespace TorroVel {
  /// <summary>
  /// AES-256 (CBC, PKCS7) with the 32-byte shared key and the 16-byte salt as the IV; the server answers with the
  /// same key and the request's salt.
  /// </summary>
  public static class Encryption {
    public static byte[] StringToByteArray(string hex) {
      return Convert.FromHexString(hex);
    }

    public static string ByteArrayToHexString(byte[] bytes) {
      return bytes == null ? "" : Convert.ToHexString(bytes).ToLowerInvariant();
    }

    public static byte[] SecuredRandom(int length) {
      return RandomNumberGenerator.GetBytes(length);
    }

    public static byte[] Encrypt(byte[] data, byte[] key, byte[] salt) {
      using (var aes = Aes.Create()) {
        aes.Key = key;
        return aes.EncryptCbc(data, salt, PaddingMode.PKCS7);
      }
    }

    public static byte[] Decrypt(byte[] data, byte[] key, byte[] salt) {
      using (var aes = Aes.Create()) {
        aes.Key = key;
        return aes.DecryptCbc(data, salt, PaddingMode.PKCS7);
      }
    }

    public static string sha1(string text) {
      return ByteArrayToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(text)));
    }
  }
}
