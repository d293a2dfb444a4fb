// Stand-in for the vendor's licence utilities (LorlevoServerUtilities and Lorlevo.Helper), which
// can't be had here. It holds only the members that the feature calls, and it verifies no
// licence: Read leaves every product without a licence type, so the control's check refuses it.
using System;
using System.Security.Cryptography;
using System.Text;

namespace LorlevoServerUtilities
{
    /// <summary>Starts at 1, so an unset licence type names no licence.</summary>
    public enum LorlevoLicType
    {
        LIC_TRIAL = 1,
        LIC_FULL,
        LIC_DEMO
    }

    public class ProductInfo
    {
        public string ProductID { get; set; }
        public string Info { get; set; }
        public LorlevoLicType LicenseType { get; set; }
        public bool TrialExpired { get; set; }
    }

    public class LorlevoUtilities
    {
        /// <summary>Takes the product code; this stand-in has no licence to check it against.</summary>
        public void SetCode(string code)
        {
        }

        /// <summary>Refuses every licence: whatever the file, code, flag or date, the product is
        /// left with no licence type.</summary>
        public void Read(string file, ProductInfo info, bool flag)
        {
            info.LicenseType = default(LorlevoLicType);
        }
    }
}

namespace Lorlevo.Helper
{
    public class Crypto
    {
        /// <summary>Encrypts the text with AES under a key made for this call, as Base64 text.</summary>
        public string EncryptedString(string text)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}
