// Stand-in for the phone's platform: the services that Xamarin.Forms asks of a renderer, with one
// UI thread that runs posted work, timers and awaits' continuations in turn.
using System.Collections.Concurrent;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public class Platform : SynchronizationContext, IPlatformServices, ISystemResourcesProvider
    {
        private static readonly HttpClient Client = new HttpClient();
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;

        // Raised by a restart of the app: timers of the app before it stop.
        public int Generation { get; set; }

        public Platform()
        {
            _thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                foreach (var action in _queue.GetConsumingEnumerable())
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Unhandled: " + e);
                    }
                }
            }) { IsBackground = true };
            _thread.Start();
        }

        public override void Post(SendOrPostCallback d, object state) => _queue.Add(() => d(state));

        public bool IsInvokeRequired => Thread.CurrentThread != _thread;

        public void BeginInvokeOnMainThread(Action action) => _queue.Add(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var generation = Generation;
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (generation != Generation || !callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        /// <summary>
        /// Throws where a real platform returns a ticker, so any animation started in the app fails
        /// on this host.
        /// </summary>
        public Ticker CreateTicker() => throw new NotSupportedException("no animations on this host");

        public Assembly[] GetAssemblies() => typeof(iPartnerApp.App).Assembly.GetReferencedAssemblies()
            .Select(Assembly.Load).Append(typeof(iPartnerApp.App).Assembly).Append(GetType().Assembly).ToArray();

        public string GetHash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public string GetMD5Hash(string input) => GetHash(input);

        /// <summary>
        /// Every named size comes out as 14 here, where a real platform gives each NamedSize its
        /// own size.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public Color GetNamedColor(string name) => Color.Default;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Client.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStore();

        public void OpenUriAction(Uri uri) => Console.WriteLine("open " + uri);

        /// <summary>
        /// Reports Android, so the app's Device.RuntimePlatform checks take their Android branch on
        /// this host.
        /// </summary>
        public string RuntimePlatform => Device.Android;

        public void QuitApplication() => Environment.Exit(0);

        /// <summary>
        /// Every view measures 100 by 20 whatever its content, unlike a real renderer.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    // The app's own storage: a folder of this machine's temporary files.
    public class FolderStore : IIsolatedStorageFile
    {
        private static readonly string Root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "PhoneHost")).FullName;

        private static string Full(string path) => Path.Combine(Root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult<DateTimeOffset>(File.GetLastWriteTime(Full(path)));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}
