namespace DorraBex
{
    /// <summary>
    /// What SoftwareLicense.ValidateLicenseKey found: whether the key is valid for this computer,
    /// the message to show, and for a valid key its stored form and registered name.
    /// </summary>
    internal sealed class LicenseValidationResult
    {
        public bool IsValid { get; set; }
        public string Message { get; set; }
        public string NormalizedLicenseKey { get; set; }
        public string RegisteredName { get; set; }
    }
}
