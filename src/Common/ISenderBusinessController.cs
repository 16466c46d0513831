namespace Renlaza.AVS.Common.Interfaces.Business.Console
{
    /// <summary>
    /// Envia a la sesion del agente las peticiones de bloqueo de la entrada del usuario remoto
    /// </summary>
    public interface ISenderBusinessController
    {
        void RequestDisableRemoteInput(string agentSessionId);
        void RequestEnableRemoteInput(string agentSessionId);
    }
}
