/*
 * Pins down the collection helpers: AddRange on collections and dictionaries, ForEach's order and
 * null check, and a GenericEqualityComparer built from delegates, with or without a hash delegate,
 * as used by Distinct, HashSet and Dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadaRo.Shared.Collections;
using Xunit;

namespace QuadaRo.Shared.Tests
{
    public class CollectionsTests
    {
        [Fact]
        public void AddRangeAddsEveryItemAndIgnoresANullSource()
        {
            ICollection<int> list = new List<int> { 1 };

            list.AddRange(new[] { 2, 3 });
            // A null source is a no-op rather than an error, leaving 1, 2, 3.
            list.AddRange(null);

            Assert.Equal(new[] { 1, 2, 3 }, list);
        }

        [Fact]
        public void AddRangeToADictionaryThrowsOnADuplicateKeyAndKeepsTheItemsBeforeIt()
        {
            var prices = new Dictionary<string, int> { { "B", 2 } };
            var source = new Dictionary<string, int> { { "A", 1 }, { "B", 20 }, { "C", 3 } };

            // Items go in one at a time in source order with no rollback: A is added, B clashes
            // with the existing key and throws, and C is never reached.
            Assert.Throws<ArgumentException>(() => prices.AddRange(source));

            Assert.Equal(new[] { "A", "B" }, prices.Keys.OrderBy(k => k));
            // The clashing item doesn't overwrite the existing entry, so B keeps 2, not 20.
            Assert.Equal(2, prices["B"]);
        }

        [Fact]
        public void ForEachRunsTheActionOnEachItemInOrder()
        {
            var seen = new List<string>();

            new[] { "a", "b", "c" }.ForEach(seen.Add);

            Assert.Equal(new[] { "a", "b", "c" }, seen);
        }

        [Fact]
        public void ForEachOnANullSourceThrows()
        {
            IEnumerable<int> source = null;

            var e = Assert.Throws<ArgumentNullException>(() => source.ForEach(i => { }));
            // The exception names the receiver parameter, source.
            Assert.Equal("source", e.ParamName);
        }

        [Fact]
        public void ComparerFromDelegatesServesDistinctAndHashedLookups()
        {
            var ignoreCase = GenericEqualityComparer<string>.CreateInstance(
                (x, y) => string.Equals(x, y, StringComparison.OrdinalIgnoreCase), s => s.ToUpperInvariant().GetHashCode());

            Assert.Equal(new[] { "ibm", "msft" }, new[] { "ibm", "IBM", "msft" }.Distinct(ignoreCase));
            // Msft is found only because the hash delegate agrees with the equality. Both strings
            // upper-case to MSFT, so the set looks in the right bucket.
            Assert.Contains("Msft", new HashSet<string>(new[] { "MSFT" }, ignoreCase));
        }

        [Fact]
        public void ComparerWithoutAHashDelegateUsesTheItemsOwnHashCode()
        {
            var byValue = GenericEqualityComparer<int>.CreateInstance((x, y) => x == y);
            // With only the equality delegate given, lookups hash with int's own GetHashCode, so
            // key 100 is found.
            var lots = new Dictionary<int, string>(byValue) { { 100, "round" } };

            Assert.Equal("round", lots[100]);
            // The equality delegate is required, and passing null throws.
            Assert.Throws<ArgumentNullException>(() => GenericEqualityComparer<int>.CreateInstance(null));
        }
    }
}
