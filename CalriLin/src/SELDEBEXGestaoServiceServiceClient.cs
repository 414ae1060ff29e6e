using System.ServiceModel;

namespace CalriLin
{
    ///-------------------------------------------------------------------------------------------------
    /// <summary> Clase que representa el cliente de conexión con el servicio y recibe como parámetros un objeto de tipo Binding
    ///           y uno de tipo EndpointAddress </summary>
    ///-------------------------------------------------------------------------------------------------

    public class SELDEBEXGestaoServiceServiceClient: ClientBase<ISAPHGestaoServiceWCF>, ISAPHGestaoServiceWCF
    {
        ///-------------------------------------------------------------------------------------------------
        /// <summary> Constructor. </summary>
        ///
        /// <param name="binding">       El binding. </param>
        /// <param name="remoteAddress"> La direccion remota. </param>
        ///-------------------------------------------------------------------------------------------------

        public SELDEBEXGestaoServiceServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {}

        ///-------------------------------------------------------------------------------------------------
        /// <summary> Obtiene la versión de la aplicación. </summary>
        ///
        /// <returns> La versión de la aplicación. </returns>
        ///-------------------------------------------------------------------------------------------------

        public string VersaoServico()
        {
            // The call goes straight to the ClientBase channel, which opens on first use with the
            // binding and address given to the constructor. Communication, timeout and fault
            // exceptions are not caught here and reach the caller; once the channel faults, this
            // client cannot be reused and a new one is needed.
            return base.Channel.VersaoServico();
        }
    }
}
