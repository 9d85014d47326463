namespace CustomCryptor;

/// <summary>
/// The cryptor that scripts get: encrypts with the customer's own key, salt and customer id, so
/// text one customer encrypts stays unreadable with another's.
/// </summary>
public class CustomCryptor
{
    private readonly string _password;
    private readonly string _salt;

    public CustomCryptor(string key, string salt, string customerId)
    {
        _password = key + customerId;
        _salt = salt;
    }

    public string Encrypt(string text) => ZENSANIA.Cryptor.Cryptor.Encrypt(text, _password, _salt);

    public string Decrypt(string cipherText) => ZENSANIA.Cryptor.Cryptor.Decrypt(cipherText, _password, _salt);
}
