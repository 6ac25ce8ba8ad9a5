namespace BrimeTor.certChainService {
    /// <remarks/>
    /// Proxy of the certificate-chain service. The caller sets Url from
    /// AppPreferences.CertChainURL before each call; the operation is the same wrapped-literal
    /// form as TSAService.sealOperator: an operation code and the request XML, answered by the
    /// result XML in the "return" element.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Web.Services.WebServiceBindingAttribute(Name="certChainServiceSoap11Binding", Namespace="http://service.tsa")]
    public class certChainService : global::System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:certChainOperator", RequestNamespace="http://service.tsa", ResponseNamespace="http://service.tsa", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: global::System.Xml.Serialization.XmlElementAttribute("return", IsNullable=true)]
        public string certChainOperator([global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string operType, [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string @params) {
            object[] results = this.Invoke("certChainOperator", new object[] {
                        operType,
                        @params});
            return ((string)(results[0]));
        }
    }
}
