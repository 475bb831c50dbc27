/*
 * An order as the server's JSON gives it, compared by value: two orders are equal when id, date,
 * price, status and address all match, so the same order with a new status is a different value.
 */
using System;
using System.ComponentModel;
using iPartnerApp.Enums;

namespace iPartnerApp.Model
{
    public class OrderInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int OrderId { get; set; }

        public DateTime OrderDate { get; set; }

        public decimal ExpressPrice { get; set; }

        public OrderStatus OrderStatus { get; set; }

        public string Address { get; set; }

        public string OrderStatusText => OrderStatus.ToString();

        /// <summary>
        /// The setters raise nothing, so a change shows in bindings only when a caller names the
        /// property here.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override bool Equals(object obj) => obj is OrderInfo other && Fields().Equals(other.Fields());

        public override int GetHashCode() => Fields().GetHashCode();

        private (int, DateTime, decimal, OrderStatus, string) Fields() => (OrderId, OrderDate, ExpressPrice, OrderStatus, Address);
    }
}
