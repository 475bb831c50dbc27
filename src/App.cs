/*
 * Starts the app on a navigation page whose root is the main tab page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace iPartnerApp
{
    public class App : Application
    {
        public App()
        {
            MainPage = new NavigationPage(new MainTabPage());
        }
    }
}
