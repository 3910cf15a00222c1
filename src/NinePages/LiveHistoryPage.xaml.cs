using calretia.Models;
using calretia.NewsAPI;
using calretia.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace calretia.NinePages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiveHistoryPage : ContentPage
    {
        IVideoEntry playVedio;
        string channelID;

        List<v_LiveApplication> vnewshistoryList;
        IAdmobInterstitial AdmonInterstitalAds;
        public LiveHistoryPage()
        {
            InitializeComponent();

            Title = "LIVE HISTORY";
            playVedio = DependencyService.Get<IVideoEntry>(DependencyFetchTarget.GlobalInstance);
            AdmonInterstitalAds = DependencyService.Get<IAdmobInterstitial>(DependencyFetchTarget.GlobalInstance);
            FillListView();
        }

        /// <summary>
        /// Shows the busy indicator, fetches the channel history and hands its video ids and ALTIDs
        /// on as two lists in matching order. If GetChannelHistory fails, the indicator is hidden and
        /// the previous ItemsSource is left in place.
        /// </summary>
        async void FillListView()
        {

            loadingactivityindicator.IsVisible = true;
            loadingactivityindicator.IsRunning = true;

            List<v_LiveApplication> news_history;
            try
            {
                news_history = await AllChannels.GetChannelHistory();
            }
            catch (Exception)
            {
                loadingactivityindicator.IsVisible = false;
                loadingactivityindicator.IsRunning = false;
                return;
            }
            List<v_LiveApplication> new_history = news_history;
            vnewshistoryList = new_history;

            // Both lists are filled from the same collection in the same order, so index i of each
            // refers to the same history entry.
            List<string> playlistid = new List<string>();
            List<string> hlistId = new List<string>();
            foreach (v_LiveApplication item in new_history)
            {
                playlistid.Add(item.ALTVedioID);
            }
            foreach (v_LiveApplication item in new_history)
            {
                hlistId.Add((Convert.ToString(item.ALTID)));
            }
            FillListView(playlistid, hlistId);
        }

        /// <summary>
        /// Hides the indicator on success and on failure alike; on failure the
        /// previous ItemsSource is left in place.
        /// </summary>
        async void FillListView(List<string> playlistid, List<string> hlistId)
        {
            try
            {
                List<VedioPropertiesList> new_his = await VedioViewModel.GetVideosDetailsAsync(playlistid, hlistId);
                List<VedioPropertiesList> mylist = new_his;
                listview.ItemsSource = mylist;


                loadingactivityindicator.IsVisible = false;
                loadingactivityindicator.IsRunning = false;
            }
            catch (Exception)
            {
                loadingactivityindicator.IsVisible = false;
                loadingactivityindicator.IsRunning = false;

            }
        }



        async private void listview_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {

                var mylistview = e.Item as VedioPropertiesList;
                if (mylistview != null)
                {
                    // The ad is shown before playback starts; if Show throws, the video does not
                    // play and the slow-connection alert appears instead.
                    AdmonInterstitalAds.Show("ca-app-pub-0000000000000000/0000000000");
                    playVedio.PlayVedio(mylistview?.Title, mylistview?.VideoId);
                }
            }
            catch (Exception)
            {
                await DisplayAlert("System", "Internet is Speed is Slow, Try Again", "OK");
            }


        }

        /// <summary>
        /// Each tap starts a new load without cancelling one still running, so whichever finishes
        /// last sets the list.
        /// </summary>
        private void btnRefresh_Clicked(object sender, EventArgs e)
        {
            FillListView();
        }
    }
}
