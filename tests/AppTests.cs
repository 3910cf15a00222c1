using calretia;
using calretia.NinePages;
using Newtonsoft.Json;
using PhoneStub;
using Xamarin.Forms;
using Xunit;

// Xamarin.Forms' state (Application.Current, DependencyService, the platform) is global.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AppTests
{
    static readonly string DataFile = Path.GetTempFileName();
    static readonly Phone Phone = new(Api.Start("http://127.0.0.1:0", DataFile).Urls.First());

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

    static readonly object[] Streams =
    {
        new { ALTID = 21, APPID = 1, ALTName = "Live A", ALTVedioID = "a", ALTIsLive = (bool?)true, ALTDescription = "on air" },
        new { ALTID = 22, APPID = 1, ALTName = "Old B", ALTVedioID = "b", ALTIsLive = (bool?)false, ALTDescription = "no video" },
        new { ALTID = 23, APPID = 1, ALTName = "Old C", ALTVedioID = "c", ALTIsLive = (bool?)null, ALTDescription = "past" },
    };

    static void Serve(object data) => File.WriteAllText(DataFile, JsonConvert.SerializeObject(data));

    static App Start()
    {
        App app = null;
        Phone.Run(() => app = new App());
        return app;
    }

    [Fact]
    public void AppStartsOnHomePageWithBothTabs()
    {
        Serve(Data(Streams));
        var navigation = Assert.IsType<NavigationPage>(Start().MainPage);
        var home = Assert.IsType<HomePage>(navigation.RootPage);
        Assert.Equal("TV Nine Live", home.Title);
        Assert.Equal(new[] { "LIVE STREAM", "LIVE HISTORY" }, home.Children.Select(tab => tab.Title));
    }
}
