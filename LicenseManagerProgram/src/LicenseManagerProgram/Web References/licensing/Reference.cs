namespace LicenseManagerProgram.licensing {
    
    
    /// <summary>
    /// Web-service proxy of the licence server (LicenseService.asmx).
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="LicenseServiceSoap", Namespace="http://tempuri.org/")]
    public partial class LicenseService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public LicenseService() {
            this.Url = global::LicenseManagerProgram.Properties.Settings.Default.LicenseManagerProgram_licensing_LicenseService;
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetExistedLicense", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetExistedLicense(string product, string deviceCode) {
            object[] results = this.Invoke("GetExistedLicense", new object[] {
                        product,
                        deviceCode});
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetLicense", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetLicense(string deviceCode, string licCode) {
            object[] results = this.Invoke("GetLicense", new object[] {
                        deviceCode,
                        licCode});
            return ((string)(results[0]));
        }
    }
}
