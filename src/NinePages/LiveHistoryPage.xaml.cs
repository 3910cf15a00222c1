/*
 * Shows a list of past live videos and plays one when it is tapped. The constructor takes the
 * shared video player and interstitial ad services, then starts loading. Loading fetches the
 * channel history and splits each record into a video id and an ALTID. These go into two lists in
 * matching order, and the view model turns them into the items bound to listview. Tapping an item
 * shows an interstitial ad before playback, and the refresh button runs the whole load again.
 */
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
            // GlobalInstance makes DependencyService return one shared instance rather than a new
            // one per call.
            playVedio = DependencyService.Get<IVideoEntry>(DependencyFetchTarget.GlobalInstance);
            AdmonInterstitalAds = DependencyService.Get<IAdmobInterstitial>(DependencyFetchTarget.GlobalInstance);
            // The call is not awaited, so the constructor returns before data arrives, and the
            // indicator shows meanwhile.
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
            vnewshistoryList = news_history;

            List<string> videoIds = new List<string>();
            List<string> hlistId = new List<string>();
            // Both loops walk the same list in order, so index i in videoIds and hlistId refers to
            // the same record, e.g. the third record's values both sit at index 2.
            foreach (v_LiveApplication item in news_history)
            {
                videoIds.Add(item.ALTVedioID);
            }
            foreach (v_LiveApplication item in news_history)
            {
                hlistId.Add(Convert.ToString(item.ALTID));
            }
            FillListView(videoIds, hlistId);
        }

        /// <summary>
        /// Hides the indicator on success and on failure alike; on failure the
        /// previous ItemsSource is left in place.
        /// </summary>
        async void FillListView(List<string> videoIds, List<string> hlistId)
        {
            try
            {
                listview.ItemsSource = await VedioViewModel.GetVideosDetailsAsync(videoIds, hlistId);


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

                // Items of any other type give null here, and the tap then does nothing.
                var tappedVideo = e.Item as VedioPropertiesList;
                if (tappedVideo != null)
                {
                    AdmonInterstitalAds.Show("ca-app-pub-0000000000000000/0000000000");
                    playVedio.PlayVedio(tappedVideo?.Title, tappedVideo?.VideoId);
                }
            }
            catch (Exception)
            {
                // Any exception from showing the ad or starting playback ends up in this alert.
                await DisplayAlert("System", "Internet is Speed is Slow, Try Again", "OK");
            }


        }

        private void btnRefresh_Clicked(object sender, EventArgs e)
        {
            // Each click starts a fresh load without waiting for one already running.
            FillListView();
        }
    }
}
