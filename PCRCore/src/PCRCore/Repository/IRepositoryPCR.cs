/*
 * Internal PCR actions: confirm, accept, give up, on the way and arrived. Only accepting returns
 * PCR details; the other calls return a generic response.
 */
using PCRCore.DTO;

namespace PCRCore.Repository
{
    internal interface IRepositoryPCR
    {
        RespostaGenericaDTO ConfirmaPCR();
        AceitaPCRDTO AceitaPCR();
        RespostaGenericaDTO DesistePCR();
        RespostaGenericaDTO NoLocalPCR();
        RespostaGenericaDTO ACaminhoPCR();
    }
}
