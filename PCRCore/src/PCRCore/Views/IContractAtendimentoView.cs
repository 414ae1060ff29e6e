/*
 * Links the attendance screen to its listener. The listener handles giving up, reporting travel or
 * arrival, and the domain and central-number queries. The view shows the PCR data, each stage
 * screen and the map, and raises an event once the map has loaded. Giving up and its confirmation
 * dialog are asynchronous.
 */
using PCRCore.Enumeradores;
using System;
using System.Threading.Tasks;

namespace PCRCore.Views
{
    public interface IContractAtendimentoView
    {
        public interface IAtendimentoActionListener
        {
            Task DesistirPCR();
            void InformarSitucaoACaminhoNoLocal();
            bool VoluntarioCadastradoEmOutroDominio();
            string ObterNumeroCentral();
        }

        public interface IAtendimentoView : IBaseView
        {
            void MostrarDadosPCR(DateTime dataHoraInicio, string nomePaciente, string idade, string sexo, string solicitante, string endereco, string telefoneCentral);

            /// <summary>
            /// The Task yields the user's true or false answer to the question passed in.
            /// </summary>
            Task<bool> DesistirAtendimento(string pergunta);

            void MostrarTelaDeslocamento();

            void MostrarTelaEstouNoLocal();

            void IrParaTelaFinalAtendimentoPCR();

            void PosicionarMapa(double latitude, double longitude);

            void StartForeground(EnumSituacaoPCR situacaoPCR);

            event EventHandler OnLoadMapEvent;
        }
    }
}
