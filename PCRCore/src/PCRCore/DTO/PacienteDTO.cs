using System;

namespace PCRCore.DTO
{
    public class PacienteDTO
    {
        public readonly string Nome;
        public readonly string Idade;
        public readonly string Sexo;

        public PacienteDTO(string nome, string idade, string sexo)
        {
            Nome = nome;
            Idade = idade;
            // Any value not starting with M or m, even empty or missing, becomes Feminino.
            Sexo = sexo?.ToUpper().StartsWith('M') == true ? "Masculino" : "Feminino";
        }
    }
}
