using System.Text;

namespace Mivoza.Pdf.Core.Security
{
    /// <summary>
    /// Prepares an AES-256 password: Unicode normalization form KC (the core of SASLprep).
    /// </summary>
    internal static class PasswordNormalizer
    {
        internal static string Normalize(string password)
        {
            return password.Normalize(NormalizationForm.FormKC);
        }
    }
}
