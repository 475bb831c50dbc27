// Stand-in for the Rg.Plugins.Popup plug-in: a popup is a modal page on the app's navigation stack.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Enums
{
    public enum AnimationsName
    {
        Bottom
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public bool IsCloseOnBackgroundClick { get; set; }

        public bool IsSystemPadding { get; set; }

        public bool IsAnimating { get; set; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        /// <summary>
        /// Pops the top modal page, popup or not; the plug-in pops only its top popup.
        /// </summary>
        public static Task PopAsync() => Application.Current.MainPage.Navigation.PopModalAsync();
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page) => navigation.PushModalAsync(page);
    }
}
