/*
 * First screen of the opening flow: it records a page view when created, inflates its layout,
 * starts GPS loading for the host activity once the view exists, and on a button tap opens the
 * second opening screen in the same container.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using LanlaRo.Platforms.Android.Analitycs;
using PCRDroid.Implementacoes.GPS;

namespace PCRDroid.Interface.Fragments
{
    public class Abertura1Fragment : Android.App.Fragment
    {
        public const string TAG = "Abertura1Fragment";

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);   

            GAService.GetGASInstance().Track_App_Page(Context, "Abertura1");
        
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_abertura_1, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            StubGPS.Carrega(this.Activity, null, null, null);
            var btnRegistrar = view.FindViewById<Button>(Resource.Id.btnShookFingerPrints);
            btnRegistrar.Click += BtnRegistrar_Click;



        }

        private void BtnRegistrar_Click(object sender, EventArgs e)
        {
            // The new fragment goes into the host activity's layout1 container under the
            // tag_abertura_2 resource and the "Abertura2Fragment" tag, so that container must
            // exist in the activity's layout.
            Util.Fragments.EmpilharFragment(base.Activity, Resource.Id.layout1, new Abertura2Fragment(), Resource.String.tag_abertura_2, "Abertura2Fragment");
        }
    }
}
