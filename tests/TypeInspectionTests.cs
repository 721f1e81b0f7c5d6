/*
 * Pins down NameOf, which turns a lambda into the name of the property it reads, with or without a
 * parameter. For shapes it can't read, it returns a marker string instead of throwing.
 */
using QuadaRo.Shared.NotifyPropertyChanged;
using Xunit;

namespace QuadaRo.Shared.Tests
{
    public class TypeInspectionTests
    {
        [Fact]
        public void NameOfGivesThePropertyOfAParameterlessLambda()
        {
            var quote = new Quote();

            Assert.Equal("Price", TypeInspection.NameOf(() => quote.Price));
        }

        [Fact]
        public void NameOfUnwrapsValueTypeMembersAndReadsConstants()
        {
            // Count is an int and Total is a string, and both give their bare member name.
            Assert.Equal("Count", TypeInspection.NameOf<Quote>(x => x.Count));
            Assert.Equal("Total", TypeInspection.NameOf<Quote>(x => x.Total));
            // A constant string lambda yields the string itself.
            Assert.Equal("Price", TypeInspection.NameOf(() => "Price"));
        }

        [Fact]
        public void NameOfOtherShapesGivesTheMarkerString()
        {
            var quote = new Quote();

            // An arithmetic expression isn't a member access, so the marker string comes back.
            Assert.Equal("<Err:unknown expression type.>", TypeInspection.NameOf(() => quote.Count + 1));
        }
    }
}
