/*
 * WCF service contract with a single operation that returns a version string.
 */
using System;
using System.ServiceModel;

namespace CalriLin
{
    [ServiceContract]
    public interface ISAPHGestaoServiceWCF
    {
        [OperationContract]
        String VersaoServico();
    }
}
