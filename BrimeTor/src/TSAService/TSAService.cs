/*
 * Provides a SOAP client over System.Web.Services for five remote operations, plus the
 * XmlSerializer request and response classes and the typed completion arguments they use.
 * TSAService takes its endpoint from application settings and gives each operation three entry
 * points: a blocking call through Invoke, which returns element 0 of the result array cast to the
 * declared type; an async overload that forwards a null userState; and an async call through
 * InvokeAsync. When an async call completes, a private handler wraps the framework's
 * InvokeCompletedEventArgs in the matching typed arguments and raises the operation's event, if
 * anyone subscribed. A flag shared by the Url and UseDefaultCredentials properties records whether
 * credentials were chosen by a caller or set automatically for a localhost endpoint.
 */
namespace BrimeTor.TSAService {
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class sealOperatorCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Holds InvokeCompletedEventArgs.Results from the finished call; the service's return
        /// value sits at index 0.
        /// </summary>
        private object[] results;
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal sealOperatorCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // The array reference is stored as given, and Result reads from it only after the
            // error and cancel checks.
            this.results = results;
        }

        /// <remarks/>
        public string Result {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // RaiseExceptionIfNecessary throws a TargetInvocationException wrapping Error when
                // the call failed, or an InvalidOperationException when it was cancelled. A failed
                // or cancelled call therefore surfaces here as an exception, before the array is
                // indexed, rather than as a null string.
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
}
    
namespace BrimeTor.TSAService {
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Web.Services.WebServiceBindingAttribute(Name="TSAServiceSoap11Binding", Namespace="http://service.tsa")]
    public class TSAService : global::System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// The callback is created on the first sealOperatorAsync call and reused after that; the
        /// four fields below follow the same pattern for their own operations.
        /// </summary>
        private global::System.Threading.SendOrPostCallback sealOperatorOperationCompleted;
        
        private global::System.Threading.SendOrPostCallback WS_StampAuthOperationCompleted;
        
        private global::System.Threading.SendOrPostCallback WS_GetStampDataOperationCompleted;
        
        private global::System.Threading.SendOrPostCallback getTokenOperationCompleted;
        
        private global::System.Threading.SendOrPostCallback WS_GetSeriviceInfoOperationCompleted;
        
        /// <summary>
        /// False only when the constructor turned default credentials on by itself for a localhost
        /// endpoint. Any caller write to UseDefaultCredentials sets it to true, and from then on
        /// the Url setter no longer touches credentials.
        /// </summary>
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1074:AvoidOutParameters", Justification="This code is generated.")]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TSAService() {
            // Assigning through this.Url rather than base.Url runs the overriding setter below, so
            // the local-to-remote credential check also applies to this first assignment.
            this.Url = global::BrimeTor.Properties.Settings.Default.TrustReader_X_TSAService_TSAService;
            // A settings address such as a localhost host on port 8080 counts as local, so default
            // credentials are switched on. Port 80 or any other host name takes the else branch.
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                // Going through the property here sets the flag to true as a side effect, so the
                // next line must come after it to mark the choice as automatic. If the two lines
                // were swapped, the flag would end up true.
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                // Marks credentials as deliberate for a non-local endpoint, so later Url changes
                // never reset UseDefaultCredentials.
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        /// <remarks/>
        public new string Url {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return base.Url;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // All three conditions must hold: the current address is local, credentials were
                // set automatically, and the new address is not local. For example, a move from
                // localhost on port 8080 to a remote host turns default credentials off. A move
                // from localhost on port 8080 to localhost on port 9090 leaves them on.
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    // This writes the base property directly so the explicit flag stays false,
                    // which keeps the automatic state consistent with what actually happened.
                    base.UseDefaultCredentials = false;
                }
                // Assigned only after the check, because the check must read the old address from
                // base.Url.
                base.Url = value;
            }
        }
        
        /// <remarks/>
        public new bool UseDefaultCredentials {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return base.UseDefaultCredentials;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // Forwards to the base property and then records that a caller made the choice, so
                // the Url setter stops changing credentials from here on.
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event sealOperatorCompletedEventHandler sealOperatorCompleted;
        
        /// <remarks/>
        public event WS_StampAuthCompletedEventHandler WS_StampAuthCompleted;
        
        /// <remarks/>
        public event WS_GetStampDataCompletedEventHandler WS_GetStampDataCompleted;
        
        /// <remarks/>
        public event getTokenCompletedEventHandler getTokenCompleted;
        
        /// <remarks/>
        public event WS_GetSeriviceInfoCompletedEventHandler WS_GetSeriviceInfoCompleted;

        /// <remarks/>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:sealOperator", RequestNamespace="http://service.tsa", ResponseNamespace="http://service.tsa", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: global::System.Xml.Serialization.XmlElementAttribute("return", IsNullable=true)]
        public string sealOperator([global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string operType, [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string @params, [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string paramsSign) {
            // The operation name and the argument order must match the SoapDocumentMethod
            // attribute and the parameter list. Invoke blocks until the response arrives and
            // throws on transport errors or SOAP faults, so no error value comes back in the
            // result array.
            object[] results = this.Invoke("sealOperator", new object[] {
                        operType,
                        @params,
                        paramsSign});
            // Nullable return element, so an element marked as nil in the response yields null
            // here rather than an exception.
            return ((string)(results[0]));
        }

        /// <remarks/>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void sealOperatorAsync(string operType, string @params, string paramsSign) {
            // Passing null means the completion cannot be told apart from other calls by userState
            // and cannot be targeted by CancelAsync.
            this.sealOperatorAsync(operType, @params, paramsSign, null);
        }

        /// <remarks/>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void sealOperatorAsync(string operType, string @params, string paramsSign, object userState) {
            // The null check creates the delegate once per instance, so repeated async calls share
            // one callback.
            if ((this.sealOperatorOperationCompleted == null)) {
                this.sealOperatorOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OnsealOperatorOperationCompleted);
            }
            // Returns at once; when the call finishes, the framework invokes the cached callback
            // with an InvokeCompletedEventArgs carrying the results, any error, the cancel flag
            // and this userState.
            this.InvokeAsync("sealOperator", new object[] {
                        operType,
                        @params,
                        paramsSign}, this.sealOperatorOperationCompleted, userState);
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnsealOperatorOperationCompleted(object arg) {
            // With no subscriber the outcome is dropped, including any error, so callers who need
            // failures must subscribe before starting the async call.
            if ((this.sealOperatorCompleted != null)) {
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Errors and cancellation are passed through unchanged; they are only raised as
                // exceptions when the subscriber reads Result.
                this.sealOperatorCompleted(this, new sealOperatorCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:WS_StampAuth", RequestNamespace="http://service.tsa", ResponseNamespace="http://service.tsa", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: global::System.Xml.Serialization.XmlElementAttribute("return", IsNullable=true)]
        public StampAuthResp WS_StampAuth([global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] StampAuthReq req) {
            // The single request object is serialized into the wrapped request element in the
            // service namespace, and a null req is sent as a nil element.
            object[] results = this.Invoke("WS_StampAuth", new object[] {
                        req});
            // The response element is deserialized into StampAuthResp; a nil response gives null,
            // so callers should check before reading result.
            return ((StampAuthResp)(results[0]));
        }

        /// <remarks/>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WS_StampAuthAsync(StampAuthReq req) {
            // Forwards with a null userState, like the other parameterless-state overloads.
            this.WS_StampAuthAsync(req, null);
        }

        /// <remarks/>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WS_StampAuthAsync(StampAuthReq req, object userState) {
            // The callback is created lazily and reused, in the same way as for sealOperator.
            if ((this.WS_StampAuthOperationCompleted == null)) {
                this.WS_StampAuthOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OnWS_StampAuthOperationCompleted);
            }
            // Starts the call without blocking; the outcome arrives only through
            // WS_StampAuthCompleted.
            this.InvokeAsync("WS_StampAuth", new object[] {
                        req}, this.WS_StampAuthOperationCompleted, userState);
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnWS_StampAuthOperationCompleted(object arg) {
            // With no subscriber, the result and any error are discarded.
            if ((this.WS_StampAuthCompleted != null)) {
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the framework's arguments so the subscriber gets a typed StampAuthResp
                // from Result.
                this.WS_StampAuthCompleted(this, new WS_StampAuthCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:WS_GetStampData", RequestNamespace="http://service.tsa", ResponseNamespace="http://service.tsa", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: global::System.Xml.Serialization.XmlElementAttribute("return", IsNullable=true)]
        public StampDataResp WS_GetStampData([global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] StampDataReq req) {
            // Sends the hash and certificate request; the reply carries a numeric result and
            // Base64-decoded bytes.
            object[] results = this.Invoke("WS_GetStampData", new object[] {
                        req});
            // Null when the service returns a nil response element.
            return ((StampDataResp)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WS_GetStampDataAsync(StampDataReq req) {
            // Uses a null userState, so this call cannot be cancelled individually.
            this.WS_GetStampDataAsync(req, null);
        }
        
        /// <remarks/>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WS_GetStampDataAsync(StampDataReq req, object userState) {
            // The callback is created lazily and reused, in the same way as for the other
            // operations.
            if ((this.WS_GetStampDataOperationCompleted == null)) {
                this.WS_GetStampDataOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OnWS_GetStampDataOperationCompleted);
            }
            // Returns immediately; completion is reported only through WS_GetStampDataCompleted.
            this.InvokeAsync("WS_GetStampData", new object[] {
                        req}, this.WS_GetStampDataOperationCompleted, userState);
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnWS_GetStampDataOperationCompleted(object arg) {
            // Without a subscriber, the reply and any error are lost.
            if ((this.WS_GetStampDataCompleted != null)) {
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Reading Result on these arguments throws if the call failed or was cancelled.
                this.WS_GetStampDataCompleted(this, new WS_GetStampDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:getToken", RequestNamespace="http://service.tsa", ResponseNamespace="http://service.tsa", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: global::System.Xml.Serialization.XmlElementAttribute("return", IsNullable=true)]
        public string getToken([global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string request) {
            // The request string is sent as is inside the wrapped element; any encoding it needs
            // is up to the caller.
            object[] results = this.Invoke("getToken", new object[] {
                        request});
            // Nullable return, so null means the service sent a nil element.
            return ((string)(results[0]));
        }

        /// <remarks/>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getTokenAsync(string request) {
            // Forwards with a null userState.
            this.getTokenAsync(request, null);
        }
        
        /// <remarks/>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getTokenAsync(string request, object userState) {
            // The callback is created lazily and reused, in the same way as for the other
            // operations.
            if ((this.getTokenOperationCompleted == null)) {
                this.getTokenOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OngetTokenOperationCompleted);
            }
            // Starts the call without waiting; the string result arrives through
            // getTokenCompleted.
            this.InvokeAsync("getToken", new object[] {
                        request}, this.getTokenOperationCompleted, userState);
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OngetTokenOperationCompleted(object arg) {
            // Without a subscriber, the outcome is dropped silently.
            if ((this.getTokenCompleted != null)) {
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the framework's arguments in getTokenCompletedEventArgs, whose Result
                // yields the token string.
                this.getTokenCompleted(this, new getTokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:WS_GetSeriviceInfo", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: global::System.Xml.Serialization.XmlElementAttribute("WS_GetSeriviceInfoResponse", Namespace="http://service.tsa")]
        public WS_GetSeriviceInfoResponse WS_GetSeriviceInfo() {
            // Unlike the other four operations this one uses the Bare parameter style. With no
            // parameters an empty argument array is sent, and the whole WS_GetSeriviceInfoResponse
            // element comes back as one object, so the string is read from its @return property
            // rather than returned directly.
            object[] results = this.Invoke("WS_GetSeriviceInfo", new object[0]);
            // Null if the response element is absent or nil; callers must check before reading
            // @return.
            return ((WS_GetSeriviceInfoResponse)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WS_GetSeriviceInfoAsync() {
            // Forwards with a null userState.
            this.WS_GetSeriviceInfoAsync(null);
        }
        
        /// <remarks/>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WS_GetSeriviceInfoAsync(object userState) {
            // The callback is created lazily and reused, in the same way as for the other
            // operations.
            if ((this.WS_GetSeriviceInfoOperationCompleted == null)) {
                this.WS_GetSeriviceInfoOperationCompleted = new global::System.Threading.SendOrPostCallback(this.OnWS_GetSeriviceInfoOperationCompleted);
            }
            // Starts the call with an empty argument array because the operation takes no input.
            this.InvokeAsync("WS_GetSeriviceInfo", new object[0], this.WS_GetSeriviceInfoOperationCompleted, userState);
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnWS_GetSeriviceInfoOperationCompleted(object arg) {
            // Without a subscriber, the outcome and any error are lost.
            if ((this.WS_GetSeriviceInfoCompleted != null)) {
                global::System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((global::System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the framework's arguments so Result yields the response object rather than
                // its inner string.
                this.WS_GetSeriviceInfoCompleted(this, new WS_GetSeriviceInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public new void CancelAsync(object userState) {
            // Hides the base method but only forwards to it. The pending call started with this
            // userState is cancelled, its completion reports Cancelled, and reading Result then
            // throws.
            base.CancelAsync(userState);
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsLocalFileSystemWebService(string url) {
            // The empty and null checks come first because the Uri constructor throws on both. Any
            // other string that is not an absolute URI still throws from the next line.
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            // Parsed so that the host and the effective port can be compared. A URI without an
            // explicit port takes the scheme's default, such as 80 for http.
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", global::System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34209")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.agw/xsd")]
    public class StampAuthReq {
        
        /// <summary>
        /// Serialized as the operData element in the service namespace. Because the element is
        /// nullable, a null value goes out as a nil element rather than being left out.
        /// </summary>
        private string operDataField;
        
        /// <summary>
        /// Sent as the signValue element; it is nullable in the same way as operData.
        /// </summary>
        private string signValueField;
        
        /// <summary>
        /// Sent as the userCert element; null is written as a nil element.
        /// </summary>
        private string userCertField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string operData {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.operDataField;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.operDataField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string signValue {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.signValueField;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.signValueField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string userCert {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.userCertField;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.userCertField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34209")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.agw/xsd")]
    public class StampDataResp {
        
        /// <summary>
        /// An int cannot be null, so on its own a value of 0 cannot tell an absent result from a
        /// real zero; the companion flag below resolves that.
        /// </summary>
        private int resultField;
        
        /// <summary>
        /// XmlSerializer's Specified pattern: when deserializing, it is set to true only if a
        /// result element was present. When serializing, result is written only while this is true,
        /// so a response without result leaves result at 0 with this flag false.
        /// </summary>
        private bool resultFieldSpecified;
        
        /// <summary>
        /// Filled from the stampData element by Base64-decoding its text; a nil element leaves it
        /// null.
        /// </summary>
        private byte[] stampDataField;

        /// <remarks/>
        public int result {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.resultField;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.resultField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool resultSpecified {
            // Marked XmlIgnore so the flag itself never appears in XML; it only steers whether
            // result is read or written.
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.resultFieldSpecified;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.resultFieldSpecified = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", IsNullable=true)]
        public byte[] stampData {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.stampDataField;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.stampDataField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34209")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.agw/xsd")]
    public class StampDataReq {
        
        /// <summary>
        /// Sent as the hashValue element in the xsd namespace; a null value is written as a nil
        /// element.
        /// </summary>
        private string hashValueField;
        
        /// <summary>
        /// Sent as the userCert element, serialized the same way as in StampAuthReq.
        /// </summary>
        private string userCertField;

        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string hashValue {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.hashValueField;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.hashValueField = value;
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string userCert {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.userCertField;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.userCertField = value;
            }
        }
    }
}

namespace BrimeTor.TSAService {
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34209")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.agw/xsd")]
    public class StampAuthResp {
        
        /// <summary>
        /// Zero both when the service sends 0 and when the element is missing, so resultSpecified
        /// must be checked to tell the two apart.
        /// </summary>
        private int resultField;
        
        /// <summary>
        /// Set by XmlSerializer to true only if the result element was present in the response.
        /// </summary>
        private bool resultFieldSpecified;

        /// <remarks/>
        public int result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool resultSpecified {
            // XmlIgnore keeps the flag itself out of the serialized XML.
            get {
                return this.resultFieldSpecified;
            }
            set {
                this.resultFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34209")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://service.tsa")]
    public class WS_GetSeriviceInfoResponse {
        
        /// <summary>
        /// Holds the text of the return element inside the anonymous response type; it is null when
        /// that element is nil or missing.
        /// </summary>
        private string returnField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute("return", IsNullable=true)]
        public string @return {
            get {
                return this.returnField;
            }
            set {
                this.returnField = value;
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void sealOperatorCompletedEventHandler(object sender, sealOperatorCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void WS_StampAuthCompletedEventHandler(object sender, WS_StampAuthCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class WS_StampAuthCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Results array from the framework; the StampAuthResp is at index 0.
        /// </summary>
        private object[] results;
        
        internal WS_StampAuthCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public StampAuthResp Result {
            get {
                // Throws for a failed or cancelled call before the array is indexed.
                this.RaiseExceptionIfNecessary();
                // Null when the service returned a nil response element.
                return ((StampAuthResp)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void WS_GetStampDataCompletedEventHandler(object sender, WS_GetStampDataCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class WS_GetStampDataCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Results array from the framework; the StampDataResp is at index 0.
        /// </summary>
        private object[] results;
        
        internal WS_GetStampDataCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public StampDataResp Result {
            get {
                // Failed or cancelled calls throw here rather than returning a partial object.
                this.RaiseExceptionIfNecessary();
                // The returned object's stampData may still be null if the service sent a nil
                // element.
                return ((StampDataResp)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void getTokenCompletedEventHandler(object sender, getTokenCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class getTokenCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Results array from the framework; the token string is at index 0.
        /// </summary>
        private object[] results;
        
        internal getTokenCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                // Throws first for a failed or cancelled call, so a null Result means the service
                // itself returned nil.
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void WS_GetSeriviceInfoCompletedEventHandler(object sender, WS_GetSeriviceInfoCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class WS_GetSeriviceInfoCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Results array from the framework; the whole response object is at index 0.
        /// </summary>
        private object[] results;
        
        internal WS_GetSeriviceInfoCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public WS_GetSeriviceInfoResponse Result {
            get {
                // Throws for a failed or cancelled call before the array is indexed.
                this.RaiseExceptionIfNecessary();
                // The string is one level further down, in the @return property of this object.
                return ((WS_GetSeriviceInfoResponse)(this.results[0]));
            }
        }
    }
}

namespace BrimeTor.obvavanEsService {
    /// <remarks/>
    /// The enterprise seal service answers the same sealOperator operation as TSAService; only
    /// its Url differs, which every caller sets.
    public class obvavanEsService : global::BrimeTor.TSAService.TSAService {
    }
}
