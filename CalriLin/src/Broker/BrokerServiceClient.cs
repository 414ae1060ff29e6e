/*
 * WCF client proxy for IBroker, built from a caller-supplied binding and address, that forwards
 * each call unchanged over the ClientBase channel.
 */
using System.ServiceModel;

namespace CalriLin.Broker
{
    public class BrokerServiceClient : ClientBase<IBroker>, IBroker
    {

        public BrokerServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        public DCServidor ConsultaServidor(string dominio)
        {
            return base.Channel.ConsultaServidor(dominio);
        }
    }
}
