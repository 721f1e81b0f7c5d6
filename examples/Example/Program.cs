/*
 * Runs a console walk-through of the shared library: collection helpers and a delegate-built
 * comparer on stock symbols, property-name extraction from lambdas, four kinds of property-change
 * wiring on one Quote, a typed weak reference, and the customization queries. All four change
 * watchers are attached before the two price updates. One of them is detached between the updates,
 * so the console output shows which handlers still fire.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using QuadaRo.Shared;
using QuadaRo.Shared.Collections;
using QuadaRo.Shared.NotifyPropertyChanged;

namespace Example
{
    /// <summary>
    /// Change-notifying quote whose Price setter raises PropertyChanged on every assignment, even
    /// when the value is unchanged. Setting Symbol raises nothing.
    /// </summary>
    internal class Quote : INotifyPropertyChanged
    {
        private decimal _price;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Symbol { get; set; }

        public decimal Price
        {
            get { return _price; }
            set
            {
                _price = value;
                Raise(new PropertyChangedEventArgs("Price"));
            }
        }

        public void Raise(PropertyChangedEventArgs args)
        {
            // Copying the delegate to a local means that a handler removed on another thread
            // between the null check and the call can't leave a null to invoke.
            var handler = PropertyChanged;
            if (handler != null) { handler(this, args); }
        }
    }

    internal static class Program
    {
        private static void Main()
        {
            ICollection<string> symbols = new List<string>();
            // The List keeps both "msft" and "MSFT", so it holds three symbols and the
            // case-insensitive Distinct below has a duplicate to drop.
            symbols.AddRange(new[] { "IBM", "msft", "MSFT" });
            var lots = new Dictionary<string, int>();
            // Both keys are new to the empty dictionary, so the count printed below is 2.
            lots.AddRange(new Dictionary<string, int> { { "IBM", 100 }, { "MSFT", 200 } });
            Console.Write("AddRange and ForEach:");
            symbols.ForEach(s => Console.Write(" " + s));
            Console.WriteLine(" ({0} lots)", lots.Count);

            // The hash upper-cases before hashing so that it agrees with the ordinal ignore-case
            // equality: "msft" and "MSFT" hash alike and land in the same bucket.
            var ignoreCase = GenericEqualityComparer<string>.CreateInstance(
                (x, y) => string.Equals(x, y, StringComparison.OrdinalIgnoreCase), s => s.ToUpperInvariant().GetHashCode());
            // Distinct keeps the first of each equal group, so this prints IBM, msft.
            Console.WriteLine("Distinct ignoring case: {0}", string.Join(", ", symbols.Distinct(ignoreCase)));

            var quote = new Quote { Symbol = "IBM" };
            var owner = new Quote { Symbol = "Portfolio" };
            // Prints Price and Symbol. The first lambda names a member of a captured instance, and
            // the second names a member of a Quote parameter.
            Console.WriteLine("NameOf: {0}, {1}", TypeInspection.NameOf(() => quote.Price), TypeInspection.NameOf<Quote>(q => q.Symbol));

            // Watches quote only for Price changes. The action gets no arguments, so it reads the
            // price from the captured quote.
            new OnPropertyChanged(quote).AddBinding(() => quote.Price, () => Console.WriteLine("OnPropertyChanged: price is {0}", quote.Price));
            var manager = new OnPropertyChangedManager();
            // The manager keeps one handler per sender, so Remove below can find and detach it.
            // This action receives the sender instead of capturing it.
            manager.Add(quote).AddBinding(() => quote.Price, sender => Console.WriteLine("OnPropertyChangedManager: {0} changed", ((Quote) sender).Symbol));
            // Forwards Price changes of quote under the owner's property name, so the delegate
            // prints Price.
            new ForwardNotifyPropertyChangedEventsUsingStrings(quote, owner, name => Console.WriteLine("Forwarded as string: {0}", name))
                .AddBinding(() => quote.Price, () => owner.Price);
            // Forwards the given args instance as it is, so a Price change on quote is reported as
            // Symbol.
            new ForwardNotifyPropertyChangedEventsUsingEventArgs(quote, owner, args => Console.WriteLine("Forwarded as event args: {0}", args.PropertyName))
                .AddBinding(() => quote.Price, new PropertyChangedEventArgs("Symbol"));
            // Fires all four watchers.
            quote.Price = 101.5m;
            // Only the manager's binding is detached. The other three watchers stay attached, so
            // the next update prints three lines instead of four.
            manager.Remove(quote);
            Console.WriteLine("After OnPropertyChangedManager.Remove:");
            quote.Price = 102m;

            // quote is still held by the local variable, so the weak target can't have been
            // collected when it is read.
            var reference = new QuadaRo.Shared.WeakReference<Quote>(quote);
            Console.WriteLine("WeakReference: {0}, alive {1}", reference.Target.Symbol, reference.IsAlive);

            // The using block disposes the customization wrapper once all the queries are printed.
            using (var customization = new Customization())
            {
                Console.WriteLine("Options {0}, forex {1}, equities {2}, futures {3}, JP equities {4}",
                    customization.IsOptionsTradingEnabled(), customization.IsForexTradingEnabled(), customization.IsEquitiesTradingEnabled(),
                    customization.IsFuturesTradingEnabled(), customization.IsJpEquitiesMarket());
                Console.WriteLine("Beta section {0}, custom {1}, XAML '{2}'",
                    customization.ShouldShowBetaSection(), customization.IsCustomBetaSection(), customization.GetCustomBetaXaml());
                Console.WriteLine("Download {0}, first-time user {1}, locale {2}",
                    customization.GetDownloadURL(), customization.GetPlatformFirstTimeUserAssembly(), customization.GetCommonUserLocaleID());
                Console.WriteLine("Expiration warning {0}, sorting in app launcher {1}",
                    customization.CanShowExpirationWarning(), customization.IsSortingAllowedInAppLauncher());
            }
        }
    }
}
