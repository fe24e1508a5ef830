/*
 * Builds a per-machine activation code from the registry MachineGuid, or from the machine name and
 * OS version when that cannot be read, and checks license keys against it with an embedded RSA
 * public key and SHA-256. ValidateLicenseKey first normalizes the activation code. Keys with the
 * version 2 prefix go to ValidateVersion2LicenseKey; any other key is treated as a version 1
 * signature over a payload rebuilt from that code. Version 2 keys carry their own Base64Url
 * payload, whose fields are checked against the code before the signature, and they yield a
 * registered name. Failures come back as a result with IsValid false and a message rather than as
 * exceptions.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace DorraBex
{
    /// <summary>
    /// Machine-bound activation helpers.
    ///
    /// The app can only compute the machine-specific activation code and verify
    /// license keys against it; this DLL only contains the public verification key.
    /// </summary>
    internal static class SoftwareLicense
    {
        /// <summary>
        /// Starts the code from GetActivationCode; NormalizeActivationCode strips the hyphens, so
        /// the normalized code begins with "KDJACT".
        /// </summary>
        private const string ActivationPrefix = "KDJ-ACT-";
        /// <summary>
        /// Optional on entered version 1 keys: GetVersion1LicenseSignatureText removes it, and
        /// ValidateLicenseKey puts it back on the normalized key.
        /// </summary>
        private const string LicensePrefix = "KDJ-LIC1-";
        /// <summary>
        /// Version 2 keys are recognized by this prefix, matched ignoring case after whitespace is
        /// removed.
        /// </summary>
        private const string LicenseV2Prefix = "KDJ-LIC2-";
        /// <summary>
        /// Version 1 signatures cover this text followed directly by the normalized activation
        /// code; the trailing "|" is part of the signed bytes.
        /// </summary>
        private const string LicensePayloadPrefix = "DorraBex|License|1|";
        /// <summary>
        /// Used only when building; ValidateVersion2LicenseKey checks these leading fields one by
        /// one after splitting on "|".
        /// </summary>
        private const string LicenseV2PayloadPrefix = "DorraBex|License|2|";

        /// <summary>
        /// Base64Url modulus of the verification key; FromBase64Url decodes it and the exponent
        /// again each time a key is verified.
        /// </summary>
        private const string PublicModulusBase64Url = "5oKdXcxzhD7j_hNIw5MUFO-1IiS3WHflWgKEoNDXdnRryM0DN7tIHhR3jJmzo40xQxGJEndDA_S35YIFwhuaGOj44OOo3JW9CK80ZDoH8ECLSWcJtEUAw3GyAT1rBL0mGxtISMMvfghi8qBW0DScsvc0bVQsaihAKm6V4qLHRLDhiI8m2Zlim5NlkDSAulOfPf41T6AA9V8vP6z50MPC1Cy-M3zAoU11kvtbavQuLBwRzxvskjLt9xumK6APn_cJKtQ0UU1dMMpLrM0HItvyE8BWC-ejV_DLl_9vGhsmoKooDgolOdsHLbLLxMBMKWlOZliTN4wdQ2dqW7M6cB5zSQ";
        private const string PublicExponentBase64Url = "AQAB";

        /// <summary>
        /// Hashes the machine seed with SHA-256, keeps the first 20 of the 32 hash bytes, encodes
        /// them as Base32 and groups the characters.
        /// </summary>
        public static string GetActivationCode()
        {
            var seed = GetMachineSeed();
            byte[] hash;

            using (var sha = SHA256.Create())
            {
                // The "DorraBex|" salt and the seed together fix each machine's code, so
                // changing either makes every key already issued stop matching.
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes("DorraBex|" + seed));
            }

            // 20 bytes are 160 bits, exactly 32 Base32 characters with no padding, so the result
            // is the prefix plus eight groups of four joined by hyphens.
            return ActivationPrefix + GroupCode(ToBase32(hash, 20), 4);
        }

        /// <summary>
        /// The starting result is the "not valid for this computer" failure; a signature that does
        /// not verify returns it unchanged, while other failures overwrite only Message.
        /// </summary>
        public static LicenseValidationResult ValidateLicenseKey(string licenseKey, string activationCode)
        {
            var result = new LicenseValidationResult
            {
                IsValid = false,
                Message = "The license key is not valid for this computer.",
                NormalizedLicenseKey = string.Empty,
                RegisteredName = string.Empty
            };

            // Both key versions compare against this form, so hyphens, spaces and letter case in
            // the supplied code make no difference.
            var normalizedActivationCode = NormalizeActivationCode(activationCode);
            if (string.IsNullOrWhiteSpace(normalizedActivationCode))
            {
                result.Message = "The computer activation code could not be created.";
                return result;
            }

            // Whitespace is removed before the prefix test so keys pasted across several lines are
            // still recognized.
            var key = RemoveWhitespace(licenseKey);
            if (key.StartsWith(LicenseV2Prefix, StringComparison.OrdinalIgnoreCase))
            {
                return ValidateVersion2LicenseKey(key, normalizedActivationCode);
            }

            // Any key without the version 2 prefix counts as version 1, with or without
            // "KDJ-LIC1-"; an empty or whitespace-only key stops here.
            var signatureText = GetVersion1LicenseSignatureText(key);
            if (string.IsNullOrWhiteSpace(signatureText))
            {
                result.Message = "Enter the license key from the host dashboard.";
                return result;
            }

            byte[] signature;
            try
            {
                // FromBase64Url throws on a length of 1 mod 4, and the decoder throws on
                // characters outside the alphabet; both end as a format message.
                signature = FromBase64Url(signatureText);
            }
            catch
            {
                result.Message = "The license key format is not valid.";
                return result;
            }

            try
            {
                // The payload is rebuilt locally, so a version 1 key holds only the signature and
                // verifies only for the exact activation code it was signed for.
                var payload = Encoding.UTF8.GetBytes(BuildLicensePayload(normalizedActivationCode));
                using (var rsa = new RSACryptoServiceProvider(2048))
                {
                    // Keeps the imported public key out of the provider's persistent key
                    // container.
                    rsa.PersistKeyInCsp = false;
                    rsa.ImportParameters(new RSAParameters
                    {
                        Modulus = FromBase64Url(PublicModulusBase64Url),
                        Exponent = FromBase64Url(PublicExponentBase64Url)
                    });

                    // Hashes the payload with SHA-256 and checks the signature against it; a
                    // mismatch returns the default "not valid for this computer" result.
                    if (!rsa.VerifyData(payload, CryptoConfig.MapNameToOID("SHA256"), signature))
                    {
                        return result;
                    }
                }
            }
            catch
            {
                // Any exception from key import or verification is reported as a check failure,
                // not as a wrong key.
                result.Message = "The license key could not be checked.";
                return result;
            }

            result.IsValid = true;
            result.Message = "License activated.";
            // The stored key carries the canonical version 1 prefix and no whitespace, whatever
            // form was typed.
            result.NormalizedLicenseKey = LicensePrefix + signatureText;
            result.RegisteredName = string.Empty;
            return result;
        }

        /// <summary>
        /// Builds the signed version 1 text, for example code "kdj-act-ab12" gives
        /// "DorraBex|License|1|KDJACTAB12".
        /// </summary>
        internal static string BuildLicensePayload(string activationCode)
        {
            return LicensePayloadPrefix + NormalizeActivationCode(activationCode);
        }

        /// <summary>
        /// Builds prefix, normalized code, "|", trimmed name; ValidateVersion2LicenseKey parses
        /// decoded payloads in this same field order.
        /// </summary>
        internal static string BuildVersion2LicensePayload(string activationCode, string registeredName)
        {
            return LicenseV2PayloadPrefix +
                   NormalizeActivationCode(activationCode) + "|" +
                   NormalizeRegisteredName(registeredName);
        }

        /// <summary>
        /// Keeps only letters and digits, upper-cased with invariant rules; null, empty or
        /// whitespace-only input gives an empty string.
        /// </summary>
        internal static string NormalizeActivationCode(string activationCode)
        {
            if (string.IsNullOrWhiteSpace(activationCode))
            {
                return string.Empty;
            }

            var builder = new StringBuilder();
            foreach (var ch in activationCode)
            {
                if (char.IsLetterOrDigit(ch))
                {
                    builder.Append(char.ToUpperInvariant(ch));
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// After the prefix the key is Base64Url(payload) "." Base64Url(signature); unlike version
        /// 1, the signed payload travels in the key and supplies the registered name.
        /// </summary>
        private static LicenseValidationResult ValidateVersion2LicenseKey(string licenseKey, string normalizedActivationCode)
        {
            var result = new LicenseValidationResult
            {
                IsValid = false,
                Message = "The license key is not valid for this computer.",
                NormalizedLicenseKey = string.Empty,
                RegisteredName = string.Empty
            };

            var remainder = licenseKey.Substring(LicenseV2Prefix.Length);
            // Splitting into at most two parts leaves any further dots in the signature text,
            // where decoding rejects them.
            var parts = remainder.Split(new[] { '.' }, 2);
            if (parts.Length != 2 ||
                string.IsNullOrWhiteSpace(parts[0]) ||
                string.IsNullOrWhiteSpace(parts[1]))
            {
                result.Message = "The license key format is not valid.";
                return result;
            }

            byte[] payload;
            byte[] signature;
            try
            {
                payload = FromBase64Url(parts[0]);
                signature = FromBase64Url(parts[1]);
            }
            catch
            {
                result.Message = "The license key format is not valid.";
                return result;
            }

            // Invalid UTF-8 sequences become replacement characters instead of throwing.
            var payloadText = Encoding.UTF8.GetString(payload);
            // A limit of five parts keeps any "|" inside the registered name, so
            // "DorraBex|License|2|KDJACTAB12|Ann|Lee" yields the name "Ann|Lee".
            var payloadParts = payloadText.Split(new[] { '|' }, 5);
            // Fields are checked before the signature, so a key for another machine fails here
            // with the default message; the code field is compared ignoring case but is not
            // normalized, so a hyphenated code would not match.
            if (payloadParts.Length != 5 ||
                !string.Equals(payloadParts[0], "DorraBex", StringComparison.Ordinal) ||
                !string.Equals(payloadParts[1], "License", StringComparison.Ordinal) ||
                !string.Equals(payloadParts[2], "2", StringComparison.Ordinal) ||
                !string.Equals(payloadParts[3], normalizedActivationCode, StringComparison.OrdinalIgnoreCase))
            {
                return result;
            }

            try
            {
                using (var rsa = new RSACryptoServiceProvider(2048))
                {
                    rsa.PersistKeyInCsp = false;
                    rsa.ImportParameters(new RSAParameters
                    {
                        Modulus = FromBase64Url(PublicModulusBase64Url),
                        Exponent = FromBase64Url(PublicExponentBase64Url)
                    });

                    // The signature is checked over the exact decoded bytes, so the name's spacing
                    // as signed is what must match.
                    if (!rsa.VerifyData(payload, CryptoConfig.MapNameToOID("SHA256"), signature))
                    {
                        return result;
                    }
                }
            }
            catch
            {
                result.Message = "The license key could not be checked.";
                return result;
            }

            result.IsValid = true;
            result.Message = "License activated.";
            // The stored key is rebuilt with the canonical prefix case and without whitespace.
            result.NormalizedLicenseKey = LicenseV2Prefix + parts[0] + "." + parts[1];
            // The name is trimmed; a whitespace-only name becomes empty.
            result.RegisteredName = NormalizeRegisteredName(payloadParts[4]);
            return result;
        }

        /// <summary>
        /// Returns the text after "KDJ-LIC1-" when present, matched ignoring case, otherwise the
        /// whole key without whitespace.
        /// </summary>
        private static string GetVersion1LicenseSignatureText(string licenseKey)
        {
            var key = RemoveWhitespace(licenseKey);
            return key.StartsWith(LicensePrefix, StringComparison.OrdinalIgnoreCase)
                ? key.Substring(LicensePrefix.Length)
                : key;
        }

        private static string NormalizeRegisteredName(string registeredName)
        {
            return string.IsNullOrWhiteSpace(registeredName) ? string.Empty : registeredName.Trim();
        }

        /// <summary>
        /// Null, empty or whitespace-only input gives an empty string; otherwise every character
        /// char.IsWhiteSpace matches is dropped, inner ones included.
        /// </summary>
        private static string RemoveWhitespace(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }

            var builder = new StringBuilder(value.Length);
            foreach (var ch in value)
            {
                if (!char.IsWhiteSpace(ch))
                {
                    builder.Append(ch);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Prefers the 64-bit registry view, then the 32-bit view, and only then machine name and
        /// OS version string.
        /// </summary>
        private static string GetMachineSeed()
        {
            var guid = ReadMachineGuid(Microsoft.Win32.RegistryView.Registry64);
            if (string.IsNullOrWhiteSpace(guid))
            {
                guid = ReadMachineGuid(Microsoft.Win32.RegistryView.Registry32);
            }

            if (!string.IsNullOrWhiteSpace(guid))
            {
                return guid.Trim();
            }

            // This fallback can change when the OS version string changes, which changes the
            // activation code and stops issued keys from matching.
            return Environment.MachineName + "|" + Environment.OSVersion.VersionString;
        }

        /// <summary>
        /// Reads MachineGuid under HKLM\SOFTWARE\Microsoft\Cryptography in the given view; a
        /// missing key or value, or any exception, gives an empty string so the caller falls back.
        /// </summary>
        private static string ReadMachineGuid(Microsoft.Win32.RegistryView registryView)
        {
            try
            {
                using (var baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, registryView))
                using (var key = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                {
                    if (key == null)
                    {
                        return string.Empty;
                    }

                    var value = key.GetValue("MachineGuid");
                    return value == null ? string.Empty : value.ToString();
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Encodes the first byteCount bytes with the A–Z, 2–7 alphabet, most significant bits
        /// first, without "=" padding.
        /// </summary>
        private static string ToBase32(byte[] data, int byteCount)
        {
            const string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

            if (data == null || data.Length == 0 || byteCount <= 0)
            {
                return string.Empty;
            }

            // Clamps byteCount to the data length, so asking for more bytes than exist encodes
            // them all.
            byteCount = Math.Min(byteCount, data.Length);
            var output = new StringBuilder();
            int buffer = 0;
            int bitsLeft = 0;

            for (var i = 0; i < byteCount; i++)
            {
                // Fewer than five old bits remain before this shift, so at most twelve bits are
                // live and the int cannot overflow.
                buffer = (buffer << 8) | data[i];
                bitsLeft += 8;

                while (bitsLeft >= 5)
                {
                    var index = (buffer >> (bitsLeft - 5)) & 31;
                    output.Append(alphabet[index]);
                    bitsLeft -= 5;
                }

                // Clears the bits already emitted, keeping only the bitsLeft low bits, from zero
                // to four.
                buffer &= (1 << bitsLeft) - 1;
            }

            // Leftover bits are zero-filled on the right into one last character; one input byte
            // gives two characters, but 20 bytes never reach this branch.
            if (bitsLeft > 0)
            {
                var index = (buffer << (5 - bitsLeft)) & 31;
                output.Append(alphabet[index]);
            }

            return output.ToString();
        }

        /// <summary>
        /// Inserts '-' before every groupLength-th character, so "ABCDEFGHIJ" with 4 gives
        /// "ABCD-EFGH-IJ"; null gives empty and whitespace-only input comes back unchanged.
        /// </summary>
        private static string GroupCode(string value, int groupLength)
        {
            if (string.IsNullOrWhiteSpace(value) || groupLength <= 0)
            {
                return value ?? string.Empty;
            }

            var output = new StringBuilder(value.Length + (value.Length / groupLength));
            for (var i = 0; i < value.Length; i++)
            {
                if (i > 0 && (i % groupLength) == 0)
                {
                    output.Append('-');
                }

                output.Append(value[i]);
            }

            return output.ToString();
        }

        /// <summary>
        /// Maps '-' and '_' to '+' and '/' and restores padding from the length mod 4: 2 adds "==",
        /// 3 adds "=", 1 throws; null decodes as empty, giving an empty array.
        /// </summary>
        private static byte[] FromBase64Url(string value)
        {
            if (value == null)
            {
                value = string.Empty;
            }

            value = value.Replace('-', '+').Replace('_', '/');
            var remainder = value.Length % 4;
            if (remainder == 2)
            {
                value += "==";
            }
            else if (remainder == 3)
            {
                value += "=";
            }
            else if (remainder != 0)
            {
                throw new FormatException("Invalid Base64Url length.");
            }

            return Convert.FromBase64String(value);
        }
    }
}
