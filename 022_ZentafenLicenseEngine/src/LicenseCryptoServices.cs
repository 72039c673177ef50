using System.Security.Cryptography;
using System.Text;

namespace Zentafen.LicenseEngine;

/// <summary>
/// Hashing and public-key opening of licence material, over the RSA key of the key source.
/// </summary>
public class LicenseCryptoServices
{
    public LicenseCryptoServices(Zentafen3RsaKeySource keySource)
    {
        KeySource = keySource;
    }

    protected Zentafen3RsaKeySource KeySource { get; }

    /// <summary>
    /// Upper-case hex SHA-256 of the text, salted with the name of the given salt.
    /// </summary>
    public string CalcHash(string text, Salt salt)
    {
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(salt + text));
        return Convert.ToHexString(hash);
    }

    /// <summary>
    /// Opens a Base64 text that was sealed with the private key, using the public key. Throws when
    /// the text was not sealed with the matching private key.
    /// </summary>
    public string OpenWithPublicKey(string base64Text)
    {
        byte[] plain = KeySource.Key.Decrypt(Convert.FromBase64String(base64Text), false);
        return Encoding.UTF8.GetString(plain);
    }
}
