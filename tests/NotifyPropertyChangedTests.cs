/*
 * Pins down the property-change helpers against the test Quote, raising events by name rather than
 * through setters. It covers OnPropertyChanged and its per-sender manager, which run actions, and
 * the two forwarders, which re-raise a sender's changes for an owner either as a property name or
 * as a fixed args object. A null property name counts as a change to every bound property.
 * Bindings are checked against the relevant type when they are added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using QuadaRo.Shared.NotifyPropertyChanged;
using Xunit;

namespace QuadaRo.Shared.Tests
{
    public class NotifyPropertyChangedTests
    {
        [Fact]
        public void OnPropertyChangedRunsTheActionOfTheNamedPropertyOrOfAllProperties()
        {
            var quote = new Quote();
            var runs = 0;
            new OnPropertyChanged(quote).AddBinding(() => quote.Price, () => runs++);

            quote.Raise("Count");
            quote.Raise("Price");
            quote.Raise(null);

            // Count has no binding, Price runs the action once, and the null name counts as all
            // properties, giving 2.
            Assert.Equal(2, runs);
        }

        [Fact]
        public void OnPropertyChangedRejectsUnknownPropertiesAndASecondBinding()
        {
            var quote = new Quote();
            var watcher = new OnPropertyChanged(quote);
            watcher.AddBinding("Price", () => { });

            // Bid isn't a property of Quote. A second binding for Price is refused too, so each
            // property has at most one action.
            Assert.Throws<ArgumentException>(() => watcher.AddBinding(() => "Bid", () => { }));
            Assert.Throws<ArgumentException>(() => watcher.AddBinding(() => quote.Price, () => { }));
        }

        [Fact]
        public void ManagerKeepsOneHandlerPerSenderAndRemoveDetachesIt()
        {
            var quote = new Quote();
            var manager = new OnPropertyChangedManager();
            var senders = new List<object>();

            // AddBinding returns the same handler, so the bindings for Price and Count chain.
            var handler = manager.Add(quote)
                .AddBinding(() => quote.Price, senders.Add)
                .AddBinding("Count", senders.Add);

            Assert.Same(handler, manager.Add(quote));
            quote.Raise("Price");
            quote.Raise("Count");
            quote.Raise(null);
            manager.Remove(quote);
            quote.Raise("Price");

            // Price and Count add one sender each, and the null name runs both bindings for two
            // more. After Remove, the last Price raise adds nothing: four entries, all the same
            // quote.
            Assert.Equal(new object[] { quote, quote, quote, quote }, senders);
        }

        [Fact]
        public void StringForwarderRaisesEachBindingOfAPropertyInOrderWithItsDelegates()
        {
            var sender = new Quote();
            var owner = new Quote();
            var steps = new List<string>();
            var forwarder = new ForwardNotifyPropertyChangedEventsUsingStrings(sender, owner, steps.Add);
            // Each Price change is forwarded as Total, wrapped by the before and after delegates.
            // The second binding adds Count for the same source property.
            forwarder.AddBinding(() => sender.Price, () => owner.Total, name => { steps.Add("before " + name); return true; }, name => steps.Add("after " + name));
            forwarder.AddBinding("Price", "Count");

            sender.Raise("Price");
            sender.Raise(null);

            // Bindings run in the order they were added, and the null name replays both, so the
            // Price sequence appears twice.
            Assert.Equal(new[] { "before Total", "Total", "after Total", "Count", "before Total", "Total", "after Total", "Count" }, steps);
        }

        [Fact]
        public void StringForwarderSkipsOnlyTheNodeWhoseBeforeForwardingSaysFalse()
        {
            var sender = new Quote();
            var owner = new Quote();
            var forwarded = new List<string>();
            var skippedAfter = false;
            var forwarder = new ForwardNotifyPropertyChangedEventsUsingStrings(sender, owner, forwarded.Add);
            // Returning false from the before delegate skips this Total forwarding and its after
            // delegate.
            forwarder.AddBinding("Price", "Total", name => false, name => skippedAfter = true);
            // A one-argument binding forwards under the same name, Price. It still runs even
            // though the binding before it was skipped.
            forwarder.AddBinding(() => sender.Price);

            sender.Raise("Price");

            Assert.Equal(new[] { "Price" }, forwarded);
            Assert.False(skippedAfter);
        }

        [Fact]
        public void StringForwarderBindingThatFailsTheOwnerCheckStoresNothing()
        {
            var sender = new Quote();
            var forwarded = new List<string>();
            var forwarder = new ForwardNotifyPropertyChangedEventsUsingStrings(sender, new Quote(), forwarded.Add);

            // Bid isn't on the owner's type, so the binding throws and isn't stored. The Price
            // raise afterwards forwards nothing.
            Assert.Throws<ArgumentException>(() => forwarder.AddBinding("Price", "Bid"));
            sender.Raise("Price");

            Assert.Empty(forwarded);
        }

        [Fact]
        public void EventArgsForwarderHandsOnTheGivenArgs()
        {
            var sender = new Quote();
            var forwarded = new List<PropertyChangedEventArgs>();
            var totalChanged = new PropertyChangedEventArgs("Total");
            var forwarder = new ForwardNotifyPropertyChangedEventsUsingEventArgs(sender, new Quote(), forwarded.Add);
            forwarder.AddBinding(() => sender.Count, totalChanged);

            Assert.Throws<ArgumentException>(() => forwarder.AddBinding("Bid", totalChanged));
            sender.Raise("Count");

            // The forwarder hands on the very args object it was given. The rejected Bid binding
            // added nothing, so exactly one forward occurs.
            Assert.Same(totalChanged, Assert.Single(forwarded));
        }
    }
}
