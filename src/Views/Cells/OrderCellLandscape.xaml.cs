/*
 * Row cell whose view is built from its XAML by InitializeComponent.
 */
using Xamarin.Forms;

namespace iPartnerApp.Views.Cells
{
    public partial class OrderCellLandscape : ViewCell
    {
        public OrderCellLandscape()
        {
            InitializeComponent();
        }
    }
}
