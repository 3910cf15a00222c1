/*
 * Runs the real App through Phone against an Api server and checks both tabs, tapping, refreshing,
 * the about page and the failure paths. Each test writes the data file with Serve, builds a fresh
 * App with Start or Home, then sends screen commands through Do. Both Start and Do go through
 * Phone.Run, so the async work they set off has ended, or Run's ten seconds have passed, before
 * the asserts. Hooks print to the console, which Start redirects into Log.
 */
using calretia;
using calretia.Models;
using calretia.NinePages;
using calretia.ViewModels;
using Newtonsoft.Json;
using PhoneStub;
using Xamarin.Forms;
using Xunit;

// Xamarin.Forms' state (Application.Current, DependencyService, the platform) is global.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AppTests
{
    static readonly string DataFile = Path.GetTempFileName();
    /// <summary>
    /// One server and one data file serve every test. Port 0 lets the OS pick a free port, and
    /// Urls.First gives the address it bound. Api reads the file again on each request, so a Serve
    /// call changes the answers at once, even for a page already on screen.
    /// </summary>
    static readonly Phone Phone = new(Api.Start("http://127.0.0.1:0", DataFile).Urls.First());

    /// <summary>
    /// Every stream joins the single application by APPID; video b is absent from videos, so stream
    /// 22 gets no YouTube details.
    /// </summary>
    static object Data(params object[] streams) => new
    {
        applications = new[] { new { APPID = 1, APPName = "Nine", APPIsLive = true } },
        streams,
        videos = new[]
        {
            new { id = "a", title = "Video A", viewCount = 1200, likeCount = 30, commentCount = 4 },
            new { id = "c", title = "Video C", viewCount = 5, likeCount = 6, commentCount = 7 },
        },
        playlists = new[] { new { id = "PL", videoIds = new[] { "c", "a" } } },
    };

    /// <summary>
    /// ALTIsLive takes true, false and null. Only 21 counts as live, and the history list expects
    /// 21 and 23, the two streams whose videos exist.
    /// </summary>
    static readonly object[] Streams =
    {
        new { ALTID = 21, APPID = 1, ALTName = "Live A", ALTVedioID = "a", ALTIsLive = (bool?)true, ALTDescription = "on air" },
        new { ALTID = 22, APPID = 1, ALTName = "Old B", ALTVedioID = "b", ALTIsLive = (bool?)false, ALTDescription = "no video" },
        new { ALTID = 23, APPID = 1, ALTName = "Old C", ALTVedioID = "c", ALTIsLive = (bool?)null, ALTDescription = "past" },
    };

    static void Serve(object data) => File.WriteAllText(DataFile, JsonConvert.SerializeObject(data));

    /// <summary>What the platform hooks, the alerts and the opened addresses did, a line each.</summary>
    static StringWriter Log;

    /// <summary>Records the platform hooks in Log; the player throws when it fails.</summary>
    class Hooks(bool playerFails) : IVideoEntry, IAdmobInterstitial
    {
        public void PlayVedio(string txt, string VedioID)
        {
            if (playerFails)
                throw new HttpRequestException("connection lost");
            Console.WriteLine($"play {txt} {VedioID}");
        }
        public void Show(string adUnit) => Console.WriteLine($"ad {adUnit}");
    }

    static App Start(bool playerFails = false)
    {
        // A new Log on each start drops earlier tests' lines; Hooks, the alert subscriber and
        // OpenUriAction all write to the console, so what they do lands here.
        Console.SetOut(Log = new StringWriter());
        var hooks = new Hooks(playerFails);
        // These registrations replace the IVideoEntry and IAdmobInterstitial the Phone registered
        // for itself, so play and ad lines come out in Hooks' format.
        DependencyService.RegisterSingleton<IVideoEntry>(hooks);
        DependencyService.RegisterSingleton<IAdmobInterstitial>(hooks);
        App app = null;
        // Built inside Run so the pages' async loads have ended, or timed out, before Start
        // returns.
        Phone.Run(() => app = new App());
        return app;
    }

    static HomePage Home(bool playerFails = false) => (HomePage)((NavigationPage)Start(playerFails).MainPage).RootPage;

    static void Do(string command) => Phone.Run(() => Phone.Do(command));

    static string[] Logged() => Log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);

    /// <summary>
    /// The history list holds VedioPropertiesList rows; with any other ItemsSource type this cast
    /// throws.
    /// </summary>
    static List<VedioPropertiesList> Rows(Page history) => (List<VedioPropertiesList>)history.FindByName<ListView>("listview").ItemsSource;

    [Fact]
    public void AppStartsOnHomePageWithBothTabs()
    {
        Serve(Data(Streams));
        var navigation = Assert.IsType<NavigationPage>(Start().MainPage);
        var home = Assert.IsType<HomePage>(navigation.RootPage);
        Assert.Equal("TV Nine Live", home.Title);
        Assert.Equal(new[] { "LIVE STREAM", "LIVE HISTORY" }, home.Children.Select(tab => tab.Title));
    }

    [Fact]
    public void HistoryTabListsEachEntryWithItsVideoDetailsAndRefreshes()
    {
        Serve(Data(Streams));
        var history = Home().Children[1];
        Assert.Equal(new[] { "21 a Video A", "23 c Video C" }, Rows(history).Select(row => $"{row.CID} {row.VideoId} {row.Title}"));
        var row = Rows(history)[0];
        Assert.Equal(("https://i.ytimg.com/vi/a/hqdefault.jpg", 1200, 30, 4), (row.HighThumbnailUrl, row.ViewCount, row.LikeCount, row.CommentCount));
        Assert.False(history.FindByName<ActivityIndicator>("loadingactivityindicator").IsVisible);

        Serve(Data(Streams[2]));
        // Makes the history tab current, since press looks only at the toolbar items and buttons
        // of the page and tab on screen.
        Do("tab 1");
        Do("press Refresh");
        Assert.Equal(new[] { "23 c Video C" }, Rows(history).Select(row => $"{row.CID} {row.VideoId} {row.Title}"));
    }

    [Fact]
    public void TappingAHistoryRowShowsTheAdThenPlaysIt()
    {
        Serve(Data(Streams));
        Home();
        Do("tab 1");
        // Row 1 is stream 23, because stream 22 has no row, so video c plays after the ad.
        Do("tap 1");
        Assert.Equal(new[] { "ad ca-app-pub-0000000000000000/0000000000", "play Video C c" }, Logged());
    }

    [Fact]
    public void WhenThePlayerFailsTheSlowInternetAlertComesAndNothingPlays()
    {
        Serve(Data(Streams));
        Home(playerFails: true);
        Do("tab 1");
        // The failing player throws, and Phone's alert subscriber prints the alert the app then
        // shows into Log.
        Do("tap 0");
        Assert.Contains(Logged(), line => line.Contains("Internet is Speed is Slow, Try Again"));
        Assert.DoesNotContain(Logged(), line => line.StartsWith("play"));
    }

    [Fact]
    public void LiveStreamTabListsTheLiveStreamsOnlyAndPlaysATappedOne()
    {
        Serve(Data(Streams));
        var live = Home().Children[0];
        Assert.Equal(new[] { 21 }, ((IEnumerable<v_LiveApplication>)live.FindByName<ListView>("listview").ItemsSource).Select(row => row.ALTID));
        // The live tab is current from the start, so no tab command comes first.
        Do("tap 0");
        Assert.Equal(new[] { "play Live A a" }, Logged());
    }

    [Fact]
    public void AboutPushesTheAboutUsPageWhoseMoreAppOpensTheStoreSearch()
    {
        Serve(Data(Streams));
        var home = Home();
        Do("press About");
        Assert.Equal("About Us", Assert.IsType<SoftPage>(home.Navigation.NavigationStack.Last()).Title);
        Do("press More App");
        Assert.Equal(new[] { "opening https://play.google.com/store/search?q=pub%3AExamplePublisher&c=apps" }, Logged());
    }

    [Fact]
    public async Task PlaylistVideosComeWithTheirDetailsEachCidItsOwnVideoId()
    {
        Serve(Data(Streams));
        var videos = await VedioViewModel.InitDataAsync("PL");
        // Rows follow the playlist's order, c then a, and each row's CID is its own video id.
        Assert.Equal(new[] { "c c Video C", "a a Video A" }, videos.Select(row => $"{row.CID} {row.VideoId} {row.Title}"));
    }

    [Fact]
    public void AFailedOrEmptyHistoryHidesTheIndicator()
    {
        // With no streams list in the file, the Api history route throws, so the request gets an
        // error response.
        Serve(new { }); // the history request fails
        var history = Home().Children[1];
        Assert.False(history.FindByName<ActivityIndicator>("loadingactivityindicator").IsVisible);
        Serve(Data());
        Do("tab 1");
        Do("press Refresh");
        Assert.Empty(Rows(history));
        Assert.False(history.FindByName<ActivityIndicator>("loadingactivityindicator").IsVisible);
    }
}
