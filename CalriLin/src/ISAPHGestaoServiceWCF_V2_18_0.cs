using System.ServiceModel;
using CalriLin.V2_15_0.DataContracts;
using CalriLin.V2_18_0.DataContracts;

namespace CalriLin
{
    /// <summary>
    /// V2.18.0 operations: the V2.15.0 team and call queries, taking the 2.18.0 scope.
    /// </summary>
    [ServiceContract]
    public interface ISAPHGestaoServiceWCF_V2_18_0
    {
        [OperationContract]
        DCConsultaEquipes_V2_15_0 ConsultaEquipes_V2_18_0(DCCredencial credencial, DCEscopo_V2_18_0 escopo, DCConsultaEquipes_V2_15_0.FiltroEquipes filtro);

        [OperationContract]
        DCConsultaChamados_V2_15_0 ConsultaChamados_V2_18_0(DCCredencial credencial, DCEscopo_V2_18_0 escopo, DCConsultaChamados_V2_15_0.FiltroChamados filtro);
    }
}
