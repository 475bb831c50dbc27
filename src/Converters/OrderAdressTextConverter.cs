/*
 * Converts a bound order into display text, its number on one line and its address on the next;
 * converting back is refused.
 */
using System;
using System.Globalization;
using iPartnerApp.Model;
using Xamarin.Forms;

namespace iPartnerApp.Converters
{
    public class OrderAdressTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var order = value as OrderInfo;
            // Anything that is not an order, null included, shows as empty text.
            return order == null ? string.Empty : "Order " + order.OrderId + "\n" + order.Address;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
