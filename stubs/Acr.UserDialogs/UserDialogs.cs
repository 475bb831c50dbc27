// Stand-in for the Acr.UserDialogs plug-in: alerts go to the current page, and one loading
// indicator is held until the dialog that shows it is hidden.
using System.Linq;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public interface IProgressDialog
    {
        void Hide();
    }

    public class UserDialogs : IProgressDialog
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        // The title of the loading indicator on screen, null when none shows.
        public string LoadingTitle { get; private set; }

        public void Alert(string message, string title)
        {
            var main = Application.Current.MainPage;
            (main.Navigation.ModalStack.LastOrDefault() ?? main).DisplayAlert(title, message, "OK");
        }

        public IProgressDialog Loading(string title)
        {
            LoadingTitle = title ?? "";
            return this;
        }

        public void Hide() => LoadingTitle = null;
    }
}
