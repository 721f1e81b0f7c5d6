/*
 * Keeps at most one PropertyChangedHandler per sender object, keyed by the sender's own equality.
 * Add returns the existing handler or creates and stores a new one. Remove takes the handler out
 * of the map and disposes it, which unsubscribes it from the sender.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace QuadaRo.Shared.NotifyPropertyChanged
{
    public class OnPropertyChangedManager
    {
        private readonly Dictionary<object, PropertyChangedHandler> _senders;

        public OnPropertyChangedManager()
        {
            _senders = new Dictionary<object, PropertyChangedHandler>();
        }

        public PropertyChangedHandler Add(INotifyPropertyChanged sender)
        {
            PropertyChangedHandler sendingObject;
            if (!_senders.TryGetValue(sender, out sendingObject))
            {
                sendingObject = new PropertyChangedHandler(sender);
                _senders.Add(sender, sendingObject);
            }

            return sendingObject;
        }

        public void Remove(INotifyPropertyChanged sender)
        {
            PropertyChangedHandler sendingObject;
            if (!_senders.TryGetValue(sender, out sendingObject)) { return; }

            _senders.Remove(sender);
            // Because the handler is removed from the map, a later Add for the same sender builds
            // a fresh handler with no bindings.
            sendingObject.Dispose();
        }
    }
}
