namespace LicenseManagerProgram
{
    /// <summary>
    /// The product whose terminal licences this manager gets and keeps.
    /// </summary>
    public static class License
    {
        public static string GetNameOfProduct()
        {
            return "Driver1C WiFi Prof";
        }
    }
}
