/*
 * Calls bound actions with the sender object when it raises PropertyChanged for their property
 * names, with one action per name. The constructor is internal, and OnPropertyChangedManager
 * creates the instances. A handler subscribes when it is built and unsubscribes on Dispose.
 * AddBinding returns this, so calls chain: handler.AddBinding(() => x.A, a).AddBinding(() => x.B,
 * b).
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace QuadaRo.Shared.NotifyPropertyChanged
{
    public sealed class PropertyChangedHandler : IDisposable
    {
        private readonly INotifyPropertyChanged _sender;
        private readonly Dictionary<string, Action<object>> _actions;

        /// <exception cref="ArgumentNullException"/>
        internal PropertyChangedHandler(INotifyPropertyChanged sender)
        {
            if (sender == null) { throw new ArgumentNullException("sender"); }

            _sender = sender;

            _sender.PropertyChanged += SenderOnPropertyChanged;

            _actions = new Dictionary<string, Action<object>>(1);
        }

        /// <exception cref="ArgumentException"/>
        public PropertyChangedHandler AddBinding<TU>(Expression<Func<TU>> propertyExpr, Action<object> action)
        {
            var propertyName = TypeInspection.NameOf(propertyExpr);

            NotifyPropertyChangedHelper.VerifyProperty(_sender, "sender", propertyName);

            return AddBinding(propertyName, action);
        }

        /// <exception cref="ArgumentException"/>
        public PropertyChangedHandler AddBinding(string propertyName, Action<object> action)
        {
            // A duplicate name throws, and any bindings added earlier in the same chain stay in
            // place.
            if (_actions.ContainsKey(propertyName))
            {
                throw new ArgumentException(
                    string.Format("The property '{0}' is already bound.", propertyName));
            }

            _actions.Add(propertyName, action);

            return this;
        }

        private void SenderOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            Action<object> action;
            // A null or empty PropertyName means all properties changed, so every bound action runs.
            if (string.IsNullOrEmpty(args.PropertyName))
            {
                foreach (var boundAction in _actions.Values)
                {
                    // The action receives the event's sender argument, not the stored _sender.
                    boundAction.Invoke(sender);
                }
            }
            else if (_actions.TryGetValue(args.PropertyName, out action))
            {
                action.Invoke(sender);
            }
        }

        #region Disposable

        /// <summary>
        /// The finalizer path does nothing, because disposing is false. Touching _sender from a
        /// finalizer could reach an object that has already been finalized.
        /// </summary>
        ~PropertyChangedHandler()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Calling Dispose twice just removes the handler again; for a field-like event, removing a
        /// delegate that is absent does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                _sender.PropertyChanged -= SenderOnPropertyChanged;
            }
        }

        #endregion
    }
}
