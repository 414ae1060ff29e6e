using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PCRCore.DTO;


namespace PCRDroid.Interface.Fragments.Adapters {
    /// <summary>
    /// Lists one card per distinct "(DDD) Celular" with the centres linked to that phone.
    /// </summary>
    public class AdapterPrincipal : RecyclerView.Adapter {
        // Lista dos dados Celular e Central.Discagem
        readonly List<Tuple<string, string>> informacoes;

        // Informa para o RecyclerView a quantidade de dados a serem mostrados no Item Card
        public override int ItemCount { get => informacoes.Count; }

        /// <summary>
        /// Converte de VoluntarioDTO para uma estrutura no viewholder
        /// </summary>
        public AdapterPrincipal(List<VoluntarioDTO> cadastros) {
            // Agrupa e concatena as informacoes no formato (DDD) Celular
            var groupByDddTelefone = cadastros.GroupBy(v => ("(" + v.DDD?.Trim() + ") " + v.Celular?.Trim()))
                .Select(g => new { telefones = g.Key, central =
                g.Select(v => v.Central?.Trim()).Aggregate((atual, proxima) => atual != "" ? atual + "\n" + proxima : proxima)});
            // Item1 is the centre text and Item2 the phone.
            var linqList = groupByDddTelefone.Select(c => new Tuple<string, string>(c.central, c.telefones));
            informacoes = new List<Tuple<string, string>>(linqList);
        }
        
        /// <summary>
        /// Faz associação dos valores celular e central com o viewholder no index da lista
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) {
            AdapterPrincipalViewHolder vh = holder as AdapterPrincipalViewHolder;
            vh.TvFone.Text = informacoes[position].Item2;
            vh.TvCentral.Text = informacoes[position].Item1;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_informacoes_dispositivo, parent, false); 
            
            return new AdapterPrincipalViewHolder(itemView);
        }

        class AdapterPrincipalViewHolder : RecyclerView.ViewHolder {
            public TextView TvFone;
            public TextView TvCentral;

            public AdapterPrincipalViewHolder(View itemView) : base(itemView) {
                TvFone = itemView.FindViewById<TextView>(Resource.Id.tvFone);
                TvCentral = itemView.FindViewById<TextView>(Resource.Id.tvCentral);
            }
        }
    }
}
