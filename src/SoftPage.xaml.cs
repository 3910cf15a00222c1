/*
 * Code-behind for an about page: it loads its XAML, sets the title, and handles button taps,
 * opening a store search through the device.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace calretia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoftPage : ContentPage
    {
        public SoftPage()
        {
            // Must run first so XAML-declared controls and click handlers are wired.
            InitializeComponent();
            Title = "About Us";

        }

        void btnShareB_Clicked(object sender, System.EventArgs e)
        {
        }
        void btnMoreAppB_Clicked(object sender, System.EventArgs e)
        {
            // Opens the store search for the publisher's apps.
            Device.OpenUri(new System.Uri("https://play.google.com/store/search?q=pub%3AExamplePublisher&c=apps"));
        }
    }
}
