// Stand-in for the phone: it starts the app, sends what a phone's renderer sends, shows the top page
// as text and takes typed commands. Usage: PhoneHost <server address>
using System.Reflection;
using System.Text;
using Acr.UserDialogs;
using DeviceOrientation.Forms.Plugin.Abstractions;
using iPartnerApp;
using iPartnerApp.WebServices;
using Rg.Plugins.Popup.Pages;
using Syncfusion.SfGauge.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public static class Phone
    {
        private static readonly Platform Platform = new Platform();

        public static App App { get; private set; }

        public static TabbedPage Tabs => (TabbedPage)((NavigationPage)App.MainPage).CurrentPage;

        // The top modal page, else the main page.
        public static Page Shown => App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;

        static Phone()
        {
            Device.PlatformServices = Platform;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(Platform);
            DependencyService.Register<ISoundPlay, Sound>();
            DependencyService.Register<IDeviceOrientation, DeviceOrientationImplementation>();
            MessagingCenter.Subscribe<Page, AlertArguments>(Platform, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine($"Alert: {alert.Title}: {alert.Message} [{alert.Cancel}]");
                // Each alert resolves at once with true, the accept answer, where a phone waits
                // for the user to choose.
                alert.SetResult(true);
            });
        }

        public static void Main(string[] args)
        {
            Start(args[0]);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                Run(() => Command(line));
        }

        /// <summary>
        /// Starts the app against the server, as the phone does; the timers of an app started
        /// before stop.
        /// </summary>
        public static void Start(string serverUrl) => Run(() =>
        {
            Platform.Generation++;
            DataService.ServerUrl = serverUrl;
            App = new App();
            App.ModalPushed += (sender, e) =>
            {
                var stack = App.MainPage.Navigation.ModalStack;
                (stack.Count > 1 ? stack[stack.Count - 2] : App.MainPage).SendDisappearing();
                Appear(e.Modal);
            };
            App.ModalPopped += (sender, e) =>
            {
                e.Modal.SendDisappearing();
                Appear(Shown);
            };
            App.SendStart();
            Appear(App.MainPage);
        });

        /// <summary>
        /// Unlike Device.BeginInvokeOnMainThread, this blocks until func has run and rethrows its
        /// exception on the caller's thread; called from the UI thread, it would wait forever.
        /// </summary>
        public static T Run<T>(Func<T> func)
        {
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Platform.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        result = func();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
                throw error;
            return result;
        }

        public static void Run(Action action) => Run(() =>
        {
            action();
            return 0;
        });

        private static void Appear(Page page)
        {
            Enable(page);
            page.SendAppearing();
            Console.Write(Screen());
        }

        private static void Enable(Page page)
        {
            page.IsPlatformEnabled = true;
            foreach (var child in page.LogicalChildren.OfType<Page>())
                Enable(child);
        }

        private static Page Top(Page page)
        {
            while (page is IPageContainer<Page> container && container.CurrentPage != null)
                page = container.CurrentPage;
            return page;
        }

        /// <summary>
        /// The screen as text: the top page, with the page beneath it while the top is a popup.
        /// </summary>
        public static string Screen()
        {
            var text = new StringBuilder();
            var layers = new[] { App.MainPage }.Concat(App.MainPage.Navigation.ModalStack).ToList();
            foreach (var layer in layers.Skip(layers.FindLastIndex(p => !(p is PopupPage))))
            {
                var page = Top(layer);
                if (layer == App.MainPage)
                    text.AppendLine(string.Join("  ", Tabs.Children.Select((p, i) => (p == page ? "*" : "") + (i + 1) + " " + p.Title)));
                text.AppendLine("== " + page.Title + " " + string.Concat(page.ToolbarItems.Select(t => "[" + (t.Text ?? NameOf(page, t)) + "]")));
                Draw(page, page, text);
            }
            if (UserDialogs.Instance.LoadingTitle != null)
                text.AppendLine("(" + UserDialogs.Instance.LoadingTitle + "...)");
            return text.ToString();
        }

        private static void Draw(Element element, Page page, StringBuilder text)
        {
            // Only labels with text, buttons, the gauge's first pointer, tappable views and list
            // rows print anything; entries, images and other views show nothing of their own.
            switch (element)
            {
                case VisualElement hidden when !hidden.IsVisible:
                    return;
                case Label label:
                    if (!string.IsNullOrEmpty(label.Text))
                        text.AppendLine(label.Text);
                    return;
                case Button button:
                    text.AppendLine("[" + button.Text + "]");
                    return;
                case SfCircularGauge gauge:
                    text.AppendLine("gauge: " + gauge.Scales[0].Pointers[0].Value);
                    return;
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    text.AppendLine("[" + NameOf(page, view) + "]");
                    return;
                case ListView list:
                    // The row type comes from one extra template instance, and the height is
                    // RowHeight as set, not a measured height.
                    text.AppendLine($"({list.ItemTemplate.CreateContent().GetType().Name} rows, height {list.RowHeight})");
                    foreach (var item in list.ItemsSource ?? new object[0])
                    {
                        var cell = (ViewCell)list.ItemTemplate.CreateContent();
                        cell.BindingContext = item;
                        var row = new StringBuilder();
                        Draw(cell.View, page, row);
                        text.AppendLine("- " + row.ToString().TrimEnd().Replace(Environment.NewLine, " | "));
                    }
                    return;
            }
            foreach (var child in element.LogicalChildren)
                Draw(child, page, text);
        }

        // The x:Name of an element: the page's field that holds it.
        private static string NameOf(Page page, object element) => page.GetType()
            .GetFields(BindingFlags.Instance | BindingFlags.NonPublic).FirstOrDefault(f => f.GetValue(page) == element)?.Name;

        private static IEnumerable<Element> Visible(Element element) => element is VisualElement view && !view.IsVisible
            ? Enumerable.Empty<Element>()
            : new[] { element }.Concat(element.LogicalChildren.SelectMany(Visible));

        /// <summary>
        /// Runs one typed command on the UI thread and prints the screen after it.
        /// </summary>
        public static void Command(string line)
        {
            var words = line.Trim().Split(' ', 2);
            var page = Top(Shown);
            switch (words[0])
            {
                case "":
                    break;
                case "tab" when int.TryParse(words.Last(), out var n) && n >= 1 && n <= Tabs.Children.Count:
                    Tabs.CurrentPage.SendDisappearing();
                    Tabs.CurrentPage = Tabs.Children[n - 1];
                    Appear(Tabs.CurrentPage);
                    return;
                case "tap" when words.Length > 1:
                    var name = words[1];
                    var element = page.ToolbarItems.Cast<Element>().Concat(Visible(page)).FirstOrDefault(e =>
                        NameOf(page, e) == name || (e as Button)?.Text == name || (e as ToolbarItem)?.Text == name);
                    if (element is ToolbarItem item)
                        ((IMenuItemController)item).Activate();
                    else if (element is VisualElement view && !view.IsEnabled)
                        Console.WriteLine(name + " is disabled");
                    else if (element is Button button)
                        button.SendClicked();
                    else if (element is View tappable && tappable.GestureRecognizers.Any())
                        foreach (var tap in tappable.GestureRecognizers.OfType<TapGestureRecognizer>())
                            tap.SendTapped(tappable);
                    else
                        Console.WriteLine("nothing to tap named " + name);
                    break;
                case "rotate" when words.Last() == "landscape" || words.Last() == "portrait":
                    ((DeviceOrientationImplementation)DependencyService.Get<IDeviceOrientation>())
                        .Rotate(words.Last() == "landscape" ? DeviceOrientations.Landscape : DeviceOrientations.Portrait);
                    break;
                case "back":
                    if (!Shown.SendBackButtonPressed())
                        Console.WriteLine("nothing to go back to");
                    break;
                default:
                    Console.WriteLine("unknown command: " + line + " (tab N, tap NAME, rotate landscape|portrait, back, quit)");
                    return;
            }
            Console.Write(Screen());
        }
    }

    public class Sound : ISoundPlay
    {
        public void PlaySound2() => Console.WriteLine("(sound played)");
    }
}
