/*
 * Xamarin.Forms page whose constructor only builds its XAML-declared layout via
 * InitializeComponent.
 */
using ImageCircle.Forms.Plugin.Abstractions;

using Xamarin.Forms;

namespace iPartnerApp
{
    public partial class TodayOrdersPage : ContentPage
    {
        public TodayOrdersPage()
        {
            InitializeComponent();
        }
    }
}
