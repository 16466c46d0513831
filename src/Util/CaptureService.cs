using System.Web.Services;
using System.Web.Services.Protocols;

namespace Renlaza.AVS.Service.RemoteControl.WebReferenceCapture
{
    /// <summary>
    /// Cliente del servicio web de capturas del gateway
    /// </summary>
    [WebServiceBinding(Name = "CaptureServiceSoap", Namespace = "http://tempuri.org/")]
    public class CaptureService : SoapHttpClientProtocol
    {
        [SoapDocumentMethod("http://tempuri.org/SaveCapture")]
        public void SaveCapture(string serviceSessionId, byte[] image)
        {
            Invoke("SaveCapture", new object[] { serviceSessionId, image });
        }
    }
}
