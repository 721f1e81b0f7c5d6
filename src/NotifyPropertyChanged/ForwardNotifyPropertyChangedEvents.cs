/*
 * Relays PropertyChanged events from a sender object to a callback on an owner object, passing
 * either an owner property name or a prepared PropertyChangedEventArgs. The base class subscribes
 * to the sender when it is built. For each sender property name it keeps a singly linked list of
 * forwarding nodes in insertion order. When the sender raises a change, each node for that name
 * runs its optional guard, then the owner callback with the node's argument, then its optional
 * after-action. The two subclasses verify names by reflection and then append nodes through
 * InternalAdd.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace QuadaRo.Shared.NotifyPropertyChanged
{
    // This implementation is geared a bit more towards just PropertyChangedEventArgs
    // because the string signature can be stripped from the event args.
    // Including it here to maintain the two symetrical classes.
    public abstract class ForwardNotifyPropertyChangedEventsBase<T>
    {
        /// <summary>
        /// One forwarding target for a sender property. Nodes chain through NextNode, so one sender
        /// property can feed several owner notifications in the order they were added.
        /// </summary>
        private class ForwardingNode<TU>
        {
            public ForwardingNode(TU arg, Func<TU, bool> beforeForwarding, Action<TU> afterForwarding)
            {
                this.Arg = arg;
                this.BeforeForwarding = beforeForwarding;
                this.AfterForwarding = afterForwarding;
                this.NextNode = null;
            }

            public TU Arg { get; private set; }
            public Func<TU, bool> BeforeForwarding { get; private set; }
            public Action<TU> AfterForwarding { get; private set; }
            public ForwardingNode<TU> NextNode { get; set; }
        }

        private readonly INotifyPropertyChanged _sender;
        private readonly INotifyPropertyChanged _owner;
        private readonly Action<T> _onPropertyChanged;
        /// <summary>
        /// Maps a sender property name to the head of its node list. A name is present only once at
        /// least one binding has been added for it.
        /// </summary>
        private readonly Dictionary<string, ForwardingNode<T>> _map;

        // send and owner can be one in the same.
        protected ForwardNotifyPropertyChangedEventsBase(
            INotifyPropertyChanged sender, INotifyPropertyChanged owner, Action<T> onPropertyChanged)
        {
            if (sender == null) { throw new ArgumentNullException("sender"); }
            if (owner == null) { throw new ArgumentNullException("owner"); }

            if (onPropertyChanged == null)
            { throw new ArgumentNullException("onPropertyChanged", "This should be the owner's OnPropertyChanged()."); }

            _sender = sender;
            _owner = owner;
            _onPropertyChanged = onPropertyChanged;

            // From here on the sender's event holds a reference to this instance, which keeps the
            // instance reachable for as long as the sender is.
            _sender.PropertyChanged += SenderOnPropertyChanged;

            _map = new Dictionary<string, ForwardingNode<T>>(1);
        }

        /// <summary>
        /// Appends a node to the end of the list for senderPropertyName, or starts the list if
        /// there is none. Duplicate args are kept, and each one is forwarded. Names are not
        /// verified here, so the AddBinding overloads verify first. A null senderPropertyName makes
        /// the dictionary lookup throw ArgumentNullException.
        /// </summary>
        public void InternalAdd(
            string senderPropertyName, T arg, Func<T, bool> beforeForwarding = null, Action<T> afterForwarding = null)
        {
            var newNode = new ForwardingNode<T>(arg, beforeForwarding, afterForwarding);

            ForwardingNode<T> node;
            // Walking to the tail keeps forwarding order equal to insertion order. For example,
            // adding "A" and then "B" for sender property "X" forwards "A" before "B".
            if (_map.TryGetValue(senderPropertyName, out node))
            {
                // Find the end of the list.
                while (node.NextNode != null)
                {
                    node = node.NextNode;
                }

                // Add the new node at the end of the list.
                node.NextNode = newNode;
                return;
            }

            _map.Add(senderPropertyName, newNode);
        }

        protected void VerifySendingProperty(string senderPropertyName)
        {
            VerifyProperty(_sender, "sender", senderPropertyName);
        }

        protected void VerifyOwnerProperty(string ownerPropertyName)
        {
            VerifyProperty(_owner, "owner", ownerPropertyName);
        }

        private void SenderOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            ForwardingNode<T> commonProperties;
            // A null or empty PropertyName means all properties changed, so the bindings of every
            // sender property are forwarded.
            if (string.IsNullOrEmpty(args.PropertyName))
            {
                // Each key recurses with a concrete name, so every node list is walked once. An
                // owner argument bound under two sender names is forwarded twice.
                foreach (var senderPropertyName in _map.Keys)
                {
                    SenderOnPropertyChanged(sender, new PropertyChangedEventArgs(senderPropertyName));
                }
                return;
            }

            // Unbound names are ignored.
            if (!_map.TryGetValue(args.PropertyName, out commonProperties)) { return; }

            // A do/while works here because every map entry holds at least one node. A node whose
            // guard returns false is skipped, but the walk still goes on to the nodes after it.
            do
            {
                var commonProperty = commonProperties.Arg;
                // The guard sees the node's argument and can veto only this one forwarding. The
                // after-action runs only when the owner callback has run.
                if (commonProperties.BeforeForwarding == null ||
                    commonProperties.BeforeForwarding.Invoke(commonProperty))
                {
                    _onPropertyChanged.Invoke(commonProperty);

                    if (commonProperties.AfterForwarding != null)
                    {
                        commonProperties.AfterForwarding.Invoke(commonProperty);
                    }
                }

                commonProperties = commonProperties.NextNode;
            }
            while (commonProperties != null);
        }

        private static void VerifyProperty(INotifyPropertyChanged obj, string objName, string propertyName)
        {
            NotifyPropertyChangedHelper.VerifyProperty(obj, objName, propertyName);
        }
    }

    /// <summary>
    /// Forwards a prepared PropertyChangedEventArgs for each binding. Only the sender property name
    /// is verified, because the args are passed on as given.
    /// </summary>
    public class ForwardNotifyPropertyChangedEventsUsingEventArgs :
        ForwardNotifyPropertyChangedEventsBase<PropertyChangedEventArgs>
    {
        public ForwardNotifyPropertyChangedEventsUsingEventArgs(
            INotifyPropertyChanged sender, INotifyPropertyChanged owner, Action<PropertyChangedEventArgs> onPropertyChanged) :
            base(sender, owner, onPropertyChanged)
        { }

        /// <summary>
        /// Resolves the name from a lambda such as () =&gt; Sender.Title through
        /// TypeInspection.NameOf, then verifies and adds the binding the same way the string
        /// overload does.
        /// </summary>
        public void AddBinding<TU>(
            Expression<Func<TU>> senderPropertyNameExpr, PropertyChangedEventArgs arg,
            Func<PropertyChangedEventArgs, bool> beforeForwarding = null, Action<PropertyChangedEventArgs> afterForwarding = null)
        {
            var senderPropertyName = TypeInspection.NameOf(senderPropertyNameExpr);

            AddBinding(senderPropertyName, arg, beforeForwarding, afterForwarding);
        }

        public void AddBinding(string senderPropertyName, PropertyChangedEventArgs arg,
            Func<PropertyChangedEventArgs, bool> beforeForwarding = null, Action<PropertyChangedEventArgs> afterForwarding = null)
        {
            // If the sender type lacks the property, this throws ArgumentException before any node
            // is added, so the map stays unchanged.
            VerifySendingProperty(senderPropertyName);

            InternalAdd(senderPropertyName, arg, beforeForwarding, afterForwarding);
        }
    }

    /// <summary>
    /// Forwards owner property names as strings. Both the sender name and the owner name are
    /// verified by reflection before a binding is added.
    /// </summary>
    public class ForwardNotifyPropertyChangedEventsUsingStrings :
        ForwardNotifyPropertyChangedEventsBase<string>
    {
        public ForwardNotifyPropertyChangedEventsUsingStrings(
            INotifyPropertyChanged sender, INotifyPropertyChanged owner, Action<string> onPropertyChanged) :
            base(sender, owner, onPropertyChanged)
        { }

        public void AddBinding<TU>(Expression<Func<TU>> commondPropertyExpr)
        {
            var commonPropertyName = TypeInspection.NameOf(commondPropertyExpr);

            // The same name is used on both sides: a change to sender property P raises P on the
            // owner, so the owner type must also declare P.
            AddBinding(commonPropertyName, commonPropertyName);
        }

        public void AddBinding(string commonPropertyName)
        {
            AddBinding(commonPropertyName, commonPropertyName);
        }

        public void AddBinding<TU, TV>(
            Expression<Func<TU>> senderPropertyNameExpr, Expression<Func<TV>> ownerPropertyNameExpr,
            Func<string, bool> beforeForwarding = null, Action<string> afterForwarding = null)
        {
            var senderPropertyName = TypeInspection.NameOf(senderPropertyNameExpr);
            var ownerPropertyName = TypeInspection.NameOf(ownerPropertyNameExpr);

            AddBinding(senderPropertyName, ownerPropertyName,
                       beforeForwarding, afterForwarding);
        }

        /// <summary>
        /// The sender name is checked first, so a bad sender name throws before the owner name is
        /// looked at. Neither failure adds a node.
        /// </summary>
        public void AddBinding(string senderPropertyName, string ownerPropertyName,
            Func<string, bool> beforeForwarding = null, Action<string> afterForwarding = null)
        {
            VerifySendingProperty(senderPropertyName);
            VerifyOwnerProperty(ownerPropertyName);

            InternalAdd(senderPropertyName, ownerPropertyName, beforeForwarding, afterForwarding);
        }
    }
}
