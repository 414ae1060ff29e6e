using System.ServiceModel;

namespace CalriLin.Broker
{
    /// <summary>
    /// Broker contract: which server, address and credentials serve a domain.
    /// </summary>
    [ServiceContract]
    public interface IBroker
    {
        [OperationContract]
        DCServidor ConsultaServidor(string dominio);
    }
}
