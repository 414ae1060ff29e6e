using CalriLin.V2_15_0.DataContracts;
using System.ServiceModel;

namespace CalriLin.V2_18_0
{
    ///-------------------------------------------------------------------------------------------------
    /// <summary> Clase que representa el cliente de conexión con el servicio y recibe como parámetros un objeto de tipo Binding
    ///           y uno de tipo EndpointAddress </summary>
    ///-------------------------------------------------------------------------------------------------

    public class SELDEBEXGestaoServiceServiceClient_V2_18_0 : ClientBase<ISAPHGestaoServiceWCF_V2_18_0>, ISAPHGestaoServiceWCF_V2_18_0
    {
        ///-------------------------------------------------------------------------------------------------
        /// <summary> Constructor. </summary>
        ///
        /// <param name="binding">       El binding. </param>
        /// <param name="remoteAddress"> La direccion remota. </param>
        ///-------------------------------------------------------------------------------------------------

        public SELDEBEXGestaoServiceServiceClient_V2_18_0(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress) {}

        /// <summary> Consulta equipes V2_18_0. </summary>
        ///
        /// <param name="credencial"> The credencial. </param>
        /// <param name="escopo">     The escopo. </param>
        /// <param name="filtro">     The filtro. </param>
        ///
        /// <returns> A DCConsultaEquipes_V2_15_0. </returns>
        public DCConsultaEquipes_V2_15_0 ConsultaEquipes_V2_18_0(DCCredencial credencial, V2_18_0.DataContracts.DCEscopo_V2_18_0 escopo, DCConsultaEquipes_V2_15_0.FiltroEquipes filtro)
        {
            // Credential, scope and filter are passed to the service unchanged, with no checks or
            // defaults here. Only the scope type comes from the V2_18_0 contracts; the filter and
            // result types are still the V2_15_0 ones.
            return base.Channel.ConsultaEquipes_V2_18_0(credencial, escopo, filtro);
        }

        /// <summary> Consulta chamados V2_18_0. </summary>
        ///
        /// <param name="credencial"> The credencial. </param>
        /// <param name="escopo">     The escopo. </param>
        /// <param name="filtro">     The filtro. </param>
        ///
        /// <returns> A DCConsultaChamados_V2_15_0. </returns>
        public DCConsultaChamados_V2_15_0 ConsultaChamados_V2_18_0(DCCredencial credencial, V2_18_0.DataContracts.DCEscopo_V2_18_0 escopo, DCConsultaChamados_V2_15_0.FiltroChamados filtro)
        {
            // This call works the same way as the team query. It pairs the V2_18_0 scope with the
            // V2_15_0 ticket filter and result, and service errors are not caught here.
            return base.Channel.ConsultaChamados_V2_18_0(credencial, escopo, filtro);
        }
    }
}
