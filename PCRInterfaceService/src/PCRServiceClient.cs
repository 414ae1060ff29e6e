using System.ServiceModel;

namespace PCRInterfaceService
{
    /// <summary>
    /// Client of the version-independent contract; the call goes straight to the channel.
    /// </summary>
    public class PCRServiceClient : ClientBase<IPCRServiceWCF>, IPCRServiceWCF
    {
        public PCRServiceClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        public string VersaoServico()
        {
            return base.Channel.VersaoServico();
        }
    }
}
