/*
 * Carries one request both as plaintext JSON and as an encrypted body with its key and salt, built
 * by Velrono.SerializeRequest.
 */
using System;

namespace TorroVel {
  class SerializedRequest {

    internal String URI { get; set; }
    internal string Description { get; set; }
    internal bool Persisted { get; set; }
    internal byte[] EncryptionKey { get; set; }
    internal byte[] EncryptionSalt { get; set; }
    internal byte[] EncryptedBody { get; set; }
    internal String Body { get; set; }

    public override string ToString() {
      // Shows only the URI, the salt and the ciphertext, never Body or the key.
      return "command->" + URI + ", salt->" + Encryption.ByteArrayToHexString(EncryptionSalt) + ", " + "body->" + Encryption.ByteArrayToHexString(EncryptedBody);
    }
  }
}
