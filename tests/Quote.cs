using System.ComponentModel;

namespace QuadaRo.Shared.Tests
{
    /// <summary>
    /// A plain change-notifying object for the tests; Raise stands in for a property setter.
    /// </summary>
    internal class Quote : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public decimal Price { get; set; }
        public int Count { get; set; }
        public string Total { get; set; }

        public void Raise(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
