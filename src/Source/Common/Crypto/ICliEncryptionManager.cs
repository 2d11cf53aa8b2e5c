/*
 * Adds password encryption and decryption to the CLI manager for handlers such as producepwd.
 */
using Telrivio.Common.CLI;

namespace Telrivio.Common.Crypto
{
    public interface ICliEncryptionManager : ICLIManager
    {
        string EncryptInputPassword(string password);

        string DecryptInputPassword(string encryptedPassword);
    }
}
