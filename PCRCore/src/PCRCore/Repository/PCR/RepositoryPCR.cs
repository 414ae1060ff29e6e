/*
 * Sends the status calls for one PCR to the server of its domain: confirm, give up, on site,
 * accept and en route. Each method builds a fresh connector through GetServiceConnectorWCFDominio
 * and passes the installation identifier and patient code fixed at construction. It then maps the
 * returned data contract to a DTO; when the service returns null, the method returns null instead.
 */
using PCRCore.DTO;
using PCRCore.Extensions;

namespace PCRCore.Repository.PCR
{
    internal class RepositoryPCR : ServiceConnector, IRepositoryPCR
    {
        private readonly string dominio;
        private readonly string instalacao;
        private readonly int codigoPaciente;

        /// <summary>
        /// PresenterAtendimento builds this with the stored PCR's domain, the identifier from
        /// IEquipamentoId and the PCR's patient code.
        /// </summary>
        public RepositoryPCR(string dominio, string instalacao, int codigoPaciente)
        {
            this.dominio = dominio;
            this.instalacao = instalacao; 
            this.codigoPaciente = codigoPaciente;
        }
        public RespostaGenericaDTO ConfirmaPCR()
        {
            var dataContract = GetServiceConnectorWCFDominio(dominio).ConfirmaPCR(instalacao, codigoPaciente);
            if(dataContract is null) return null;
            return dataContract.ParaRespostaGenericaDTO();
        }

        public RespostaGenericaDTO DesistePCR()
        {
            var dataContract = GetServiceConnectorWCFDominio(dominio).DesistePCR(instalacao, codigoPaciente);
            if(dataContract is null) return null;
            return dataContract.ParaRespostaGenericaDTO();
        }

        public RespostaGenericaDTO NoLocalPCR()
        {
            var dataContract = GetServiceConnectorWCFDominio(dominio).NoLocalPCR(instalacao, codigoPaciente);
            if(dataContract is null) return null;
            return dataContract.ParaRespostaGenericaDTO();
        }

        public AceitaPCRDTO AceitaPCR()
        {
            // Unlike the other calls, this one maps to AceitaPCRDTO instead of
            // RespostaGenericaDTO.
            var dataContract = GetServiceConnectorWCFDominio(dominio).AceitaPCR(instalacao, codigoPaciente);
            if(dataContract is null) return null;
            return dataContract.ParaAceitaPCRDTO();
        }

        public RespostaGenericaDTO ACaminhoPCR()
        {
            var dataContract = GetServiceConnectorWCFDominio(dominio).ACaminhoPCR(instalacao, codigoPaciente);
            if(dataContract is null) return null;
            return dataContract.ParaRespostaGenericaDTO();
        }
    }
}
