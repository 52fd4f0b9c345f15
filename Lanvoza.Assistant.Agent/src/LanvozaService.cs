/*
 * Typed WSE SOAP client for a remote shop service. Each web method puts its arguments into an
 * object array in the order the service declares them, passes that array and the operation name to
 * the base Invoke, and casts element 0 of the reply to the method's return type. Catalogue lookups
 * return DataSets, while uploads and updates send strings, DataTables or byte arrays and receive a
 * bool or a string. The endpoint URL, credential and proxy are not set in this class;
 * HiServiceFactory assigns them on a new instance before it is used.
 */
namespace Lanvoza.Assistant.Agent
{
    using Microsoft.Web.Services3;
    using System.Data;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;

    /// <summary>
    /// WSE applies the policy named by the Policy attribute to this client's messages; the binding
    /// namespace is the same one each method uses for its SOAP action and request and response
    /// elements.
    /// </summary>
    [WebServiceBinding(Namespace="http://www.shopservice.example/"), Policy("HiClientPolicy")]
    public class LanvozaService : WebServicesClientProtocol
    {
        /// <summary>
        /// Created once by the static constructor with only the defaults of a new client, so no URL
        /// or credential is set here, and any settings a caller assigns later are shared by every
        /// user of Instance.
        /// </summary>
        private static LanvozaService _defaultInstance;

        static LanvozaService()
        {
            _defaultInstance = new LanvozaService();
        }

        public LanvozaService()
        {
        }

        /// <summary>
        /// Invoke returns the reply's values with the return value at index 0, and a SOAP fault
        /// from the service surfaces as a SoapException.
        /// </summary>
        [DebuggerStepThrough]
        [SoapDocumentMethod("http://www.shopservice.example/DownloadProducts", ParameterStyle=SoapParameterStyle.Wrapped, RequestNamespace="http://www.shopservice.example/", ResponseNamespace="http://www.shopservice.example/", Use=SoapBindingUse.Literal)]
        public DataSet DownloadProducts(string query)
        {
            return (DataSet) base.Invoke("DownloadProducts", new object[] { query })[0];
        }

        [DebuggerStepThrough]
        [SoapDocumentMethod("http://www.shopservice.example/GetAttributes", ParameterStyle=SoapParameterStyle.Wrapped, RequestNamespace="http://www.shopservice.example/", ResponseNamespace="http://www.shopservice.example/", Use=SoapBindingUse.Literal)]
        public DataSet GetAttributes()
        {
            return (DataSet) base.Invoke("GetAttributes", new object[0])[0];
        }

        [DebuggerStepThrough]
        [SoapDocumentMethod("http://www.shopservice.example/GetBrandCategories", ParameterStyle=SoapParameterStyle.Wrapped, RequestNamespace="http://www.shopservice.example/", ResponseNamespace="http://www.shopservice.example/", Use=SoapBindingUse.Literal)]
        public DataSet GetBrandCategories()
        {
            return (DataSet) base.Invoke("GetBrandCategories", new object[0])[0];
        }

        [DebuggerStepThrough]
        [SoapDocumentMethod("http://www.shopservice.example/GetCategories", ParameterStyle=SoapParameterStyle.Wrapped, RequestNamespace="http://www.shopservice.example/", ResponseNamespace="http://www.shopservice.example/", Use=SoapBindingUse.Literal)]
        public DataSet GetCategories()
        {
            return (DataSet) base.Invoke("GetCategories", new object[0])[0];
        }

        [DebuggerStepThrough]
        [SoapDocumentMethod("http://www.shopservice.example/GetProductTypes", ParameterStyle=SoapParameterStyle.Wrapped, RequestNamespace="http://www.shopservice.example/", ResponseNamespace="http://www.shopservice.example/", Use=SoapBindingUse.Literal)]
        public DataSet GetProductTypes()
        {
            return (DataSet) base.Invoke("GetProductTypes", new object[0])[0];
        }

        [DebuggerStepThrough]
        [SoapDocumentMethod("http://www.shopservice.example/GetSettings", ParameterStyle=SoapParameterStyle.Wrapped, RequestNamespace="http://www.shopservice.example/", ResponseNamespace="http://www.shopservice.example/", Use=SoapBindingUse.Literal)]
        public string GetSettings()
        {
            // Settings arrive as a single string rather than a DataSet, so parsing that string is
            // up to the caller.
            return (string) base.Invoke("GetSettings", new object[0])[0];
        }

        [DebuggerStepThrough]
        [SoapDocumentMethod("http://www.shopservice.example/GetSuppliers", ParameterStyle=SoapParameterStyle.Wrapped, RequestNamespace="http://www.shopservice.example/", ResponseNamespace="http://www.shopservice.example/", Use=SoapBindingUse.Literal)]
        public DataSet GetSuppliers()
        {
            return (DataSet) base.Invoke("GetSuppliers", new object[0])[0];
        }

        /// <summary>
        /// Returns the same shared object on every call and never builds a new client.
        /// </summary>
        public static LanvozaService Instance()
        {
            return _defaultInstance;
        }

        /// <summary>
        /// A failed call throws rather than returning false, so false means the service itself
        /// answered false.
        /// </summary>
        [DebuggerStepThrough]
        [SoapDocumentMethod("http://www.shopservice.example/TestConnection", ParameterStyle=SoapParameterStyle.Wrapped, RequestNamespace="http://www.shopservice.example/", ResponseNamespace="http://www.shopservice.example/", Use=SoapBindingUse.Literal)]
        public bool TestConnection()
        {
            return (bool) base.Invoke("TestConnection", new object[0])[0];
        }

        /// <summary>
        /// UpdateProduct and UploadProduct send the same four values in the same order and differ
        /// only in operation name and SOAP action.
        /// </summary>
        [DebuggerStepThrough]
        [SoapDocumentMethod("http://www.shopservice.example/UpdateProduct", ParameterStyle=SoapParameterStyle.Wrapped, RequestNamespace="http://www.shopservice.example/", ResponseNamespace="http://www.shopservice.example/", Use=SoapBindingUse.Literal)]
        public bool UpdateProduct(string productInfo, DataTable productOptions, DataTable productAttributes, DataTable productImages)
        {
            return (bool) base.Invoke("UpdateProduct", new object[] { productInfo, productOptions, productAttributes, productImages })[0];
        }

        /// <summary>
        /// The file travels as a byte array, which literal XML serialization writes as base64, so
        /// the whole file is held in memory and in the request body.
        /// </summary>
        [DebuggerStepThrough]
        [SoapDocumentMethod("http://www.shopservice.example/UploadAlbumImage", ParameterStyle=SoapParameterStyle.Wrapped, RequestNamespace="http://www.shopservice.example/", ResponseNamespace="http://www.shopservice.example/", Use=SoapBindingUse.Literal)]
        public string UploadAlbumImage(byte[] fs, string filename)
        {
            return (string) base.Invoke("UploadAlbumImage", new object[] { fs, filename })[0];
        }

        [DebuggerStepThrough]
        [SoapDocumentMethod("http://www.shopservice.example/UploadProduct", ParameterStyle=SoapParameterStyle.Wrapped, RequestNamespace="http://www.shopservice.example/", ResponseNamespace="http://www.shopservice.example/", Use=SoapBindingUse.Literal)]
        public bool UploadProduct(string productInfo, DataTable productOptions, DataTable productAttributes, DataTable productImages)
        {
            return (bool) base.Invoke("UploadProduct", new object[] { productInfo, productOptions, productAttributes, productImages })[0];
        }

        /// <summary>
        /// Same message shape as UploadAlbumImage; only the operation name and SOAP action differ.
        /// </summary>
        [DebuggerStepThrough]
        [SoapDocumentMethod("http://www.shopservice.example/UploadProductImage", ParameterStyle=SoapParameterStyle.Wrapped, RequestNamespace="http://www.shopservice.example/", ResponseNamespace="http://www.shopservice.example/", Use=SoapBindingUse.Literal)]
        public string UploadProductImage(byte[] fs, string filename)
        {
            return (string) base.Invoke("UploadProductImage", new object[] { fs, filename })[0];
        }
    }
}
