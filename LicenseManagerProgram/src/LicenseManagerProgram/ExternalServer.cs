namespace LicenseManagerProgram
{
    /// <summary>
    /// The licence server. A null licence means the server has none; errors come as exceptions.
    /// </summary>
    class ExternalServer
    {
        private readonly licensing.LicenseService service = new licensing.LicenseService();

        public string GetExistedLicense(string product, string deviceCode)
        {
            return service.GetExistedLicense(product, deviceCode);
        }

        public string GetLicense(string deviceCode, string licCode)
        {
            return service.GetLicense(deviceCode, licCode);
        }
    }
}
