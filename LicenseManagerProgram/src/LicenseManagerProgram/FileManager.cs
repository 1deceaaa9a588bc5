using System.IO;

namespace LicenseManagerProgram
{
    /// <summary>
    /// Keeps licence files in the licence folder, named so that the scan (lic*.xml) finds them.
    /// </summary>
    public static class FileManager
    {
        public static string GetNameForLicense(string deviceCode, string product)
        {
            return string.Format("lic_{0}_{1}.xml", product, deviceCode);
        }

        public static string SaveLicenseFromSite(string license, string name)
        {
            string path = Path.Combine(licenseInformation.GetLicensePaths()[0], name);
            File.WriteAllText(path, license);
            return path;
        }
    }
}
