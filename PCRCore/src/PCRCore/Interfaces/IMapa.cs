/*
 * Abstracts a map control behind object-typed arguments. Shared code can load, center, pin and
 * clear a map without naming a platform map type.
 */
using PCRCore.DTO;

namespace PCRCore.Interfaces
{
    public interface IMapa
    {
        void Carrega(object args, bool overrideDelegate, object tela);

        object ConfigurarMapa(object view);

        CoordenadaDTO PosicionaMapa(CoordenadaDTO coordenada);

        CoordenadaDTO PosicionaImagemNoMapa(CoordenadaDTO coordenada, string imagemPath, object tela, int index, string nome, int codEquipe, byte corR, byte corG, byte corB);

        /// <summary>
        /// The default value of fator is compiled into each caller, so changing it requires
        /// rebuilding the callers.
        /// </summary>
        void AjustaCentralizacaoMapa(CoordenadaDTO coordenada, double fator = 0.015);

        void LimparMapa();

        void RemoveAllPins();

        void RemovePopups();
    }
}
