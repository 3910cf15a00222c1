// Stand-in for the phone and Xamarin.Forms' platform renderer: it gives the real App its platform services, a main
// thread and its platform hooks, and shows the screen as text. The video player and the ad network are not rebuilt:
// their hooks only print what they would play or show.
using System.Collections.Concurrent;
using calretia;
using calretia.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneStub;

public class Phone : SynchronizationContext, IPlatformServices, ISystemResourcesProvider, IVideoEntry, IAdmobInterstitial
{
    readonly BlockingCollection<Action> mainThread = new();
    int runningAsyncVoids;

    /// <summary>Points the app at the server and sets up the platform; do this before the app is created.</summary>
    public Phone(string server)
    {
        ApiAddress.YOUTUBE_API = server + "/youtube/v3";
        ApiAddress.CHANNEL_API = server + "/api";
        Device.PlatformServices = this;
        DependencyService.RegisterSingleton<ISystemResourcesProvider>(this);
        DependencyService.RegisterSingleton<IVideoEntry>(this);
        DependencyService.RegisterSingleton<IAdmobInterstitial>(this);
        MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
        {
            // A phone would show the alert and wait for a button; this stub prints it and answers
            // false at once, the answer the cancel button gives.
            Console.WriteLine($"alert: {alert.Title}: {alert.Message} [{alert.Cancel}]");
            alert.SetResult(false);
        });
    }

    /// <summary>Runs action on the phone's main thread (this one, meanwhile), then what it starts, until every
    /// async void it started has ended or ten seconds have passed.</summary>
    public void Run(Action action)
    {
        var caller = Current;
        SetSynchronizationContext(this);
        try
        {
            mainThread.Add(action);
            var end = DateTime.Now.AddSeconds(10);
            while ((runningAsyncVoids > 0 || mainThread.Count > 0)
                && mainThread.TryTake(out var work, (int)Math.Max(0, (end - DateTime.Now).TotalMilliseconds)))
                work();
        }
        finally
        {
            SetSynchronizationContext(caller);
        }
    }

    /// <summary>
    /// The base SynchronizationContext hands posts to the thread pool; this one queues them, as
    /// BeginInvokeOnMainThread does, for Run to work off on its own thread, and anything queued
    /// after Run stops waits for the next Run.
    /// </summary>
    public override void Post(SendOrPostCallback callback, object state) => mainThread.Add(() => callback(state));
    /// <summary>
    /// The base class does nothing on these calls; counting them lets Run wait for async void
    /// methods, such as FillListView, that started under this context.
    /// </summary>
    public override void OperationStarted() => Interlocked.Increment(ref runningAsyncVoids);
    public override void OperationCompleted() => Interlocked.Decrement(ref runningAsyncVoids);

    /// <summary>The page on screen and, for a tabbed page, its current tab; both take alerts from now on.</summary>
    (Page page, Page tab) Shown()
    {
        var page = Application.Current.MainPage;
        if (page is NavigationPage navigation)
            page = navigation.CurrentPage;
        var tab = (page as TabbedPage)?.CurrentPage;
        page.IsPlatformEnabled = true;
        if (tab != null)
            tab.IsPlatformEnabled = true;
        return (page, tab);
    }

    IEnumerable<ToolbarItem> Toolbar((Page page, Page tab) shown) => shown.page.ToolbarItems.Concat(shown.tab?.ToolbarItems ?? []);

    IEnumerable<T> OnScreen<T>((Page page, Page tab) shown) => ((IElementController)(shown.tab ?? shown.page)).Descendants().OfType<T>();

    public string Screen()
    {
        var shown = Shown();
        var screen = new StringWriter();
        screen.WriteLine($"== {shown.page.Title} ==");
        if (shown.page is TabbedPage tabbed)
            screen.WriteLine("tabs: " + string.Join("  ", tabbed.Children.Select((tab, i) => $"{i} {(tab == shown.tab ? $"[{tab.Title}]" : tab.Title)}")));
        if (Toolbar(shown).Any())
            screen.WriteLine("toolbar: " + string.Join("  ", Toolbar(shown).Select(item => $"({item.Text})")));
        Draw(screen, ((IElementController)(shown.tab ?? shown.page)).LogicalChildren, "");
        return screen.ToString();
    }

    void Draw(TextWriter screen, IEnumerable<Element> elements, string indent)
    {
        foreach (var element in elements)
        {
            if (element is VisualElement { IsVisible: false })
                continue;
            switch (element)
            {
                case Label label: screen.WriteLine(indent + label.Text); break;
                case Button button: screen.WriteLine($"{indent}({button.Text})"); break;
                case Image image: screen.WriteLine($"{indent}image {(image.Source as FileImageSource)?.File ?? (image.Source as UriImageSource)?.Uri?.ToString()}"); break;
                case ActivityIndicator { IsRunning: true }: screen.WriteLine(indent + "loading..."); break;
                case AdmobBannerView banner: screen.WriteLine($"{indent}ad banner {banner.AdUnitID}"); break;
                case ListView list:
                    for (int row = 0; row < list.TemplatedItems.Count; row++)
                    {
                        screen.WriteLine($"{indent}#{row}");
                        Draw(screen, [((ViewCell)list.TemplatedItems[row]).View], indent + "  ");
                    }
                    break;
                default: Draw(screen, ((IElementController)element).LogicalChildren, indent); break;
            }
        }
    }

    /// <summary>tab N, tap N (row N of the list on screen), press TEXT (toolbar item or button), back.</summary>
    public void Do(string command)
    {
        var shown = Shown();
        var words = command.Split(' ', 2);
        switch (words[0])
        {
            case "tab": ((TabbedPage)shown.page).CurrentPage = ((TabbedPage)shown.page).Children[int.Parse(words[1])]; break;
            case "tap": OnScreen<ListView>(shown).First().NotifyRowTapped(int.Parse(words[1]), null); break;
            case "press":
                var item = Toolbar(shown).FirstOrDefault(item => item.Text == words[1]);
                if (item != null)
                    ((IMenuItemController)item).Activate();
                else
                    ((IButtonController)OnScreen<Button>(shown).First(button => button.Text == words[1])).SendClicked();
                break;
            case "back": Application.Current.MainPage.Navigation.PopAsync(); break;
            case "": break;
            default: Console.WriteLine("commands: tab N, tap N, press TEXT, back, or an empty line"); break;
        }
    }

    public void PlayVedio(string txt, string VedioID) => Console.WriteLine($"playing {txt} ({VedioID})");
    public void Show(string adUnit) => Console.WriteLine($"interstitial ad {adUnit}");
    public void OpenUriAction(Uri uri) => Console.WriteLine($"opening {uri}");
    /// <summary>
    /// An empty dictionary, where a real platform fills in the entries behind Device.Styles.
    /// </summary>
    public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    public System.Reflection.Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
    public IIsolatedStorageFile GetUserStoreForApplication() => new TempFolderStore();
    public bool IsInvokeRequired => Current != this;
    public void BeginInvokeOnMainThread(Action action) => mainThread.Add(action);
    public string RuntimePlatform => Device.Android;
    public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14; // the screen is text, in one size
    /// <summary>
    /// From here to the end of the class each member throws NotSupportedException, where a real
    /// platform does the work, for example calling StartTimer's callback at each interval.
    /// </summary>
    public Color GetNamedColor(string name) => throw new NotSupportedException();
    public Ticker CreateTicker() => throw new NotSupportedException();
    public string GetHash(string input) => throw new NotSupportedException();
    public string GetMD5Hash(string input) => throw new NotSupportedException();
    public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
    public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
    public void QuitApplication() => throw new NotSupportedException();
    public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
}

/// <summary>The app's own storage, in a temp folder; UriImageSource keeps its cache folder here.</summary>
class TempFolderStore : IIsolatedStorageFile
{
    /// <summary>
    /// Unlike a phone's per-app storage, every run shares this one temp folder, and nothing clears
    /// it.
    /// </summary>
    readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "phone-store")).FullName;
    string PathOf(string path) => Path.Combine(folder, path);
    public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(PathOf(path)));
    public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(PathOf(path)));
    public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(PathOf(path)));
    public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult<DateTimeOffset>(File.GetLastWriteTime(PathOf(path)));
    public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(PathOf(path), mode, access));
    public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(PathOf(path), mode, access, share));
}
