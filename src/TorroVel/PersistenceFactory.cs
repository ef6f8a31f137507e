/*
 * Create always returns a FilePersistence built from the given path and key.
 */
namespace TorroVel {
  public class PersistenceFactory {
    public static IPersistence Create(string basePath, byte[] sharedKey) {
      return new FilePersistence(basePath, sharedKey);
    }
  }
}
