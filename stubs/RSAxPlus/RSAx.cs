// Stands in for RSAxPlus (namespace RSAxPlus.ArpanTECH): raw RSA with either key half, PKCS#1 v1.5
// padding, one block per call, done with BigInteger arithmetic.
using System.Numerics;
using System.Security.Cryptography;
using System.Xml.Linq;

namespace RSAxPlus.ArpanTECH
{
    public class RSAxParameters
    {
        public RSAxParameters(byte[] modulus, byte[] e, int modulusSize) : this(modulus, e, null, modulusSize) { }

        public RSAxParameters(byte[] modulus, byte[] e, byte[] d, int modulusSize)
        {
            N = ToInt(modulus);
            E = ToInt(e);
            D = d == null ? BigInteger.Zero : ToInt(d);
            OctetsInModulus = modulusSize / 8;
        }

        internal BigInteger N { get; }
        internal BigInteger E { get; }
        internal BigInteger D { get; }
        internal int OctetsInModulus { get; }
        internal bool HasPrivateKey => !D.IsZero;

        internal static BigInteger ToInt(byte[] bytes) => new BigInteger(bytes, isUnsigned: true, isBigEndian: true);
    }

    public class RSAx
    {
        private readonly RSAxParameters _params;

        /// <param name="publicOnly">true when the instance is to use the public half only.</param>
        public RSAx(RSAxParameters parameters, bool publicOnly)
        {
            _params = parameters;
            PublicOnly = publicOnly || !parameters.HasPrivateKey;
        }

        public bool PublicOnly { get; }

        /// <summary>
        /// Reads an &lt;RSAKeyValue&gt; XML key (Modulus, Exponent and, for a private key, D).
        /// </summary>
        public static RSAx CreateFromXML(string xmlKeyInfo, int modulusSize)
        {
            XElement root = XElement.Parse(xmlKeyInfo);
            byte[] Part(string name) => root.Element(name) is XElement el ? Convert.FromBase64String(el.Value.Trim()) : null;
            var parameters = new RSAxParameters(Part("Modulus"), Part("Exponent"), Part("D"), modulusSize);
            return new RSAx(parameters, false);
        }

        public byte[] Encrypt(byte[] message, bool usePrivate)
        {
            int k = _params.OctetsInModulus;
            if (message.Length > k - 11)
                throw new ArgumentException("Message too long for the key.", nameof(message));
            byte[] block = new byte[k];
            block[1] = 2;
            byte[] pad = new byte[k - 3 - message.Length];
            RandomNumberGenerator.Fill(pad);
            for (int i = 0; i < pad.Length; i++)
                block[2 + i] = pad[i] == 0 ? (byte)1 : pad[i];
            Buffer.BlockCopy(message, 0, block, k - message.Length, message.Length);
            return Apply(block, usePrivate);
        }

        public byte[] Decrypt(byte[] message, bool usePrivate)
        {
            byte[] block = Apply(message, usePrivate);
            // 00 | 01 or 02 | at least eight padding bytes | 00 | message
            int sep = Array.IndexOf(block, (byte)0, 2);
            if (block[0] != 0 || (block[1] != 1 && block[1] != 2) || sep < 10)
                throw new CryptographicException("Bad data.");
            return block[(sep + 1)..];
        }

        private byte[] Apply(byte[] input, bool usePrivate)
        {
            if (usePrivate && PublicOnly)
                throw new CryptographicException("No private key.");
            int k = _params.OctetsInModulus;
            BigInteger m = RSAxParameters.ToInt(input);
            if (input.Length > k || m >= _params.N)
                throw new CryptographicException("Data too large for the key.");
            BigInteger c = BigInteger.ModPow(m, usePrivate ? _params.D : _params.E, _params.N);
            byte[] raw = c.ToByteArray(isUnsigned: true, isBigEndian: true);
            byte[] output = new byte[k];
            Buffer.BlockCopy(raw, 0, output, k - raw.Length, raw.Length);
            return output;
        }
    }
}
