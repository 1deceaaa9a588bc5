// Stand-in for the maker's Alnotor.Licensing: reads a licence XML file
// (<License><Application>...</Application><LicenseData>XML text</LicenseData></License>).
using System.Xml;

namespace Alnotor.Licensing
{
    public class LicensingInfo
    {
        public string Application { get; set; }

        public string LicenseData { get; set; }
    }

    public static class LicenseManager
    {
        public static LicensingInfo GetLicensingInfo(string path)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(path);
            LicensingInfo info = new LicensingInfo();
            info.Application = document.DocumentElement["Application"].InnerText;
            info.LicenseData = document.DocumentElement["LicenseData"].InnerText;
            return info;
        }
    }
}
