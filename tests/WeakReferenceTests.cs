/*
 * Pins down the typed WeakReference wrapper. Its Target can be read and replaced, and it survives
 * a binary serialization round trip with both its target and its resurrection flag.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace QuadaRo.Shared.Tests
{
    public class WeakReferenceTests
    {
        [Fact]
        public void TypedTargetCanBeReadAndSet()
        {
            var first = new Quote();
            var second = new Quote();
            var reference = new WeakReference<Quote>(first);

            Assert.Same(first, reference.Target);
            // Setting Target re-points the same reference. first and second stay held by locals,
            // so neither can be collected here.
            reference.Target = second;

            Assert.Same(second, reference.Target);
        }

        [Fact]
        public void SerializedReferenceRoundTripsThroughBinaryFormatter()
        {
            var target = "held";
            var stream = new MemoryStream();
            var formatter = new BinaryFormatter();

            formatter.Serialize(stream, new WeakReference<string>(target, true));
            // Rewinding the stream is required, or Deserialize would start reading at the end.
            stream.Position = 0;
            var copy = (WeakReference<string>) formatter.Deserialize(stream);

            // Equal compares the value, not the instance. The second constructor argument comes
            // back as TrackResurrection.
            Assert.Equal("held", copy.Target);
            Assert.True(copy.TrackResurrection);
        }
    }
}
