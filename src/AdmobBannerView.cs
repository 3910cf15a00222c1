/*
 * Defines a view that holds an ad unit ID and asks for a banner-sized area.
 */
using Xamarin.Forms;

namespace calretia
{
    public class AdmobBannerView : ContentView
    {
        public string AdUnitID { get; set; }

        public AdmobBannerView()
        {
            // The ad unit ID to load
            AdUnitID = "ca-app-pub-0000000000000000/0000000000";
            // Asks for 320 by 55, while Fill lets it stretch across its parent.
            HeightRequest = 55;
            WidthRequest = 320;
            HorizontalOptions = LayoutOptions.Fill;
        }
    }
}
