/*
 * Encrypts a string and decrypts encrypted text back to plain text.
 */
namespace CloudLibrary
{
    public interface IEncryptor
    {
        string Encrypt(string text);
        string Decrypt(string encryptedText);
    }
}
