namespace Renlaza.AVS.Common.Util
{
    /// <summary>
    /// Configuracion de la sesion de control remoto, entregada por la consola
    /// </summary>
    public interface IConfiguration
    {
        SessionConfig SessionConfig { get; }
        GatewayConfig GatewayConfig { get; }
        ProxyConfig ProxyConfig { get; }
        SSLConfig SSLConfig { get; }
    }

    public class SessionConfig
    {
        public bool IsAudit { get; set; }
        /// <summary>Milliseconds between audit captures.</summary>
        public int AuditEvery { get; set; }
        public string SessionId { get; set; }
    }

    public class GatewayConfig
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string UrlWebService { get; set; }
    }

    public enum ProxyMode
    {
        None,
        Http
    }

    public class ProxyConfig
    {
        public ProxyMode ProxyMode { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
    }

    public class SSLConfig
    {
        public bool Enable { get; set; }
    }
}
