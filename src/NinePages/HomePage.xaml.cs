/*
 * Builds the app's main tabbed screen with a red bar and white text, adds a live-stream tab and a
 * history tab, and pushes another page when the about button is clicked.
 */
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace calretia.NinePages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : TabbedPage
    {
        public HomePage()
        {
            InitializeComponent();
            this.Title = "TV Nine Live";
            this.BarBackgroundColor = Color.FromHex("#a50002");
            this.BarTextColor = Color.FromHex("#ffffff");

            // Tabs show in the order they are added, so the live stream is the first tab.
            Children.Add(new LiveStreamPage());
            Children.Add(new LiveHistoryPage());
        }

        void btnAboutUs_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SoftPage());
        }
    }
}
