namespace LicenseManagerProgram.localhost {
    
    
    /// <summary>
    /// Web-service proxy of the local terminal server (DataStorage.asmx). Both calls return XML text.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="DataStorageSoap", Namespace="http://tempuri.org/")]
    public partial class DataStorage : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public DataStorage() {
            this.Url = global::LicenseManagerProgram.Properties.Settings.Default.LicenseManagerProgram_localhost_DataStorage;
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetLicenseInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetLicenseInfo() {
            object[] results = this.Invoke("GetLicenseInfo", new object[0]);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetDevices", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDevices() {
            object[] results = this.Invoke("GetDevices", new object[0]);
            return ((string)(results[0]));
        }
    }
}
