/*
 * Lists the channel's live streams, fetched once from the history request while the page is built,
 * and passes a tapped row's name and video id to the IVideoEntry player registered with
 * DependencyService.
 */
using calretia.Models;
using calretia.NewsAPI;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace calretia.NinePages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiveStreamPage : ContentPage
    {
        IVideoEntry playVedio;
        public LiveStreamPage()
        {
            InitializeComponent();

            Title = "LIVE STREAM";
            playVedio = DependencyService.Get<IVideoEntry>(DependencyFetchTarget.GlobalInstance);
            FillListView();
        }

        async void FillListView()
        {
            // Any failure is swallowed and the list is left unfilled; being async void, this lets
            // the constructor return before any rows arrive.
            try
            {
                var news_history = await AllChannels.GetChannelHistory();
                // Only rows whose ALTIsLive is true stay; false and null both drop out.
                listview.ItemsSource = news_history.Where(item => item.ALTIsLive == true).ToList();
            }
            catch (Exception)
            {
            }
        }

        private void listview_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var live = e.Item as v_LiveApplication;
            if (live != null)
            {
                playVedio.PlayVedio(live.ALTName, live.ALTVedioID);
            }
        }
    }
}
