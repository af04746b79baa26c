// Stands in for the camera SDK and the cameras: the SDK's certificate functions, which make the
// CA and the cameras' HTTPS certificates. They are real X.509 certificates, made with
// System.Security.Cryptography. .NET Framework 4.8 cannot build a certificate, so the few DER
// structures an RSA-signed X.509 v3 certificate needs are written here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace DeviceCLR
{
    /// <summary>
    /// Makes CA certificates and issues camera certificates from them.
    /// </summary>
    internal static class Certificates
    {
        private const string OidRsa = "1.2.840.113549.1.1.1";
        private const string OidSha256Rsa = "1.2.840.113549.1.1.11";
        private const string OidCommonName = "2.5.4.3";
        private const string OidBasicConstraints = "2.5.29.19";
        private const string OidKeyUsage = "2.5.29.15";

        /// <summary>
        /// A new CA: an RSA key and a self-signed certificate valid for ten years, as PKCS#12
        /// bytes protected by the password.
        /// </summary>
        public static byte[] GenerateCA(string password)
        {
            // Mono cannot open about one such export in a hundred again; that CA is made anew.
            byte[] pkcs = null;
            while (Open(pkcs, password) == null)
            {
                using (var key = new RSACryptoServiceProvider(2048))
                {
                    byte[] name = Name("UnifyTool CA");
                    byte[] extensions = Extensions(true);
                    byte[] der = Sign(Tbs(name, name, key.ExportParameters(false), DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddYears(10), extensions), key);
                    using (X509Certificate2 cert = new X509Certificate2(der).CopyWithPrivateKey(key))
                    {
                        pkcs = cert.Export(X509ContentType.Pkcs12, password);
                    }
                }
            }
            return pkcs;
        }

        /// <summary>
        /// Opens PKCS#12 bytes with the password; null when they don't open or hold no key.
        /// </summary>
        public static X509Certificate2 Open(byte[] pkcs, string password)
        {
            if (pkcs == null || pkcs.Length == 0)
            {
                return null;
            }
            try
            {
                var cert = new X509Certificate2(pkcs, password, X509KeyStorageFlags.Exportable);
                return cert.HasPrivateKey ? cert : null;
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        /// <summary>
        /// Has the CA in the PKCS#12 bytes issue a certificate for the subject, valid for days.
        /// Null when the bytes don't open with the password.
        /// </summary>
        public static X509Certificate2 Issue(byte[] pkcs, string password, string subject, int days)
        {
            X509Certificate2 ca = Open(pkcs, password);
            if (ca == null)
            {
                return null;
            }
            RSA caKey = ca.GetRSAPrivateKey();
            using (var key = new RSACryptoServiceProvider(2048))
            {
                byte[] tbs = Tbs(ca.SubjectName.RawData, Name(subject), key.ExportParameters(false), DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow.AddDays(days), Extensions(false));
                return new X509Certificate2(Sign(tbs, caKey));
            }
        }

        private static byte[] Tbs(byte[] issuer, byte[] subject, RSAParameters key, DateTime from, DateTime to, byte[] extensions)
        {
            byte[] serial = new byte[16];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(serial);
            }
            serial[0] &= 0x7f;
            return Seq(
                Tlv(0xa0, Integer(new byte[] { 2 })),
                Integer(serial),
                Seq(Oid(OidSha256Rsa), new byte[] { 5, 0 }),
                issuer,
                Seq(Time(from), Time(to)),
                subject,
                Seq(Seq(Oid(OidRsa), new byte[] { 5, 0 }), BitString(Seq(Integer(key.Modulus), Integer(key.Exponent)))),
                Tlv(0xa3, extensions));
        }

        private static byte[] Sign(byte[] tbs, RSA key)
        {
            byte[] signature = key.SignData(tbs, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return Seq(tbs, Seq(Oid(OidSha256Rsa), new byte[] { 5, 0 }), BitString(signature));
        }

        private static byte[] Extensions(bool ca)
        {
            byte[] basic = ca ? Seq(new byte[] { 1, 1, 0xff }) : Seq();
            // keyUsage: keyCertSign and cRLSign for a CA, digitalSignature and keyEncipherment otherwise
            byte[] usage = ca ? new byte[] { 3, 2, 1, 0x06 } : new byte[] { 3, 2, 5, 0xa0 };
            return Seq(
                Seq(Oid(OidBasicConstraints), new byte[] { 1, 1, 0xff }, Tlv(0x04, basic)),
                Seq(Oid(OidKeyUsage), new byte[] { 1, 1, 0xff }, Tlv(0x04, usage)));
        }

        private static byte[] Name(string commonName)
        {
            return Seq(Tlv(0x31, Seq(Oid(OidCommonName), Tlv(0x0c, Encoding.UTF8.GetBytes(commonName)))));
        }

        private static byte[] Time(DateTime time)
        {
            return time.Year < 2050
                ? Tlv(0x17, Encoding.ASCII.GetBytes(time.ToUniversalTime().ToString("yyMMddHHmmss") + "Z"))
                : Tlv(0x18, Encoding.ASCII.GetBytes(time.ToUniversalTime().ToString("yyyyMMddHHmmss") + "Z"));
        }

        private static byte[] Integer(byte[] value)
        {
            int skip = 0;
            while (skip < value.Length - 1 && value[skip] == 0)
            {
                skip++;
            }
            byte[] trimmed = value.Skip(skip).ToArray();
            return Tlv(0x02, trimmed[0] >= 0x80 ? new byte[] { 0 }.Concat(trimmed).ToArray() : trimmed);
        }

        private static byte[] BitString(byte[] value)
        {
            return Tlv(0x03, new byte[] { 0 }.Concat(value).ToArray());
        }

        private static byte[] Oid(string oid)
        {
            int[] parts = oid.Split('.').Select(int.Parse).ToArray();
            var bytes = new List<byte> { (byte)(parts[0] * 40 + parts[1]) };
            foreach (int part in parts.Skip(2))
            {
                var group = new Stack<byte>();
                int value = part;
                group.Push((byte)(value & 0x7f));
                while ((value >>= 7) > 0)
                {
                    group.Push((byte)(0x80 | (value & 0x7f)));
                }
                bytes.AddRange(group);
            }
            return Tlv(0x06, bytes.ToArray());
        }

        private static byte[] Seq(params byte[][] items)
        {
            return Tlv(0x30, items.SelectMany(i => i).ToArray());
        }

        private static byte[] Tlv(byte tag, byte[] content)
        {
            var stream = new MemoryStream();
            stream.WriteByte(tag);
            int length = content.Length;
            if (length < 0x80)
            {
                stream.WriteByte((byte)length);
            }
            else
            {
                byte[] lengthBytes = BitConverter.GetBytes(length).Reverse().SkipWhile(b => b == 0).ToArray();
                stream.WriteByte((byte)(0x80 | lengthBytes.Length));
                stream.Write(lengthBytes, 0, lengthBytes.Length);
            }
            stream.Write(content, 0, content.Length);
            return stream.ToArray();
        }
    }
}
