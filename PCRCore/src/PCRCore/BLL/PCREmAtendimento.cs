/*
 * Tracks one accepted PCR in attendance. Domain, patient code, PCR details and acceptance time are
 * fixed at construction, while the travel and arrival flags can change later. Expiry is recomputed
 * on every read.
 */
using PCRCore.DTO;
using System;

namespace PCRCore.BLL
{
    public class PCREmAtendimento
    {
        public readonly string Dominio;
        public readonly int CodigoPaciente;
        public readonly InformacaoPCRDTO  InformacaoPCRDTO;
        public readonly DateTime DataHoraAceite;
        public bool EmDeslocamento;
        public bool EstouNoLocal;
        /// <summary>
        /// Uses local DateTime.Now, so DataHoraAceite must be local time. A PCR accepted at 10:00
        /// reads as expired from 10:00 the next day.
        /// </summary>
        public bool Expirado => (DateTime.Now - DataHoraAceite).TotalHours >= 24;

        public PCREmAtendimento(
            string dominio,
            int codigoPaciente,
            InformacaoPCRDTO informacaoPCRDTO,
            DateTime dataHoraAceite,
            bool emDeslocamento = false, 
            bool estouNoLocal = false)
        {
            Dominio = dominio;
            CodigoPaciente = codigoPaciente;
            InformacaoPCRDTO = informacaoPCRDTO;
            DataHoraAceite = dataHoraAceite;
            EmDeslocamento = emDeslocamento;
            EstouNoLocal = estouNoLocal;
        }
    }
}
