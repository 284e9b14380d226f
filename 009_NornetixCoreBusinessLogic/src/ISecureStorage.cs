/*
 * Declares byte-array storage by string key, with removal of one key or of all keys.
 */
namespace Nornetix.Core.BusinessLogic;

public interface ISecureStorage
{
    void Set(string key, byte[] data);

    byte[] Get(string key);

    void Remove(string key);

    void Clear();
}
