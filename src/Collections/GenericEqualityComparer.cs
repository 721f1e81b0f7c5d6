/*
 * Builds an IEqualityComparer from delegates so that dictionaries, sets and LINQ can compare T
 * with caller-supplied logic. The factory requires the equality delegate and, when no hash
 * delegate is given, falls back to the object's own GetHashCode.
 */
using System;
using System.Collections.Generic;

namespace QuadaRo.Shared.Collections
{
    public class GenericEqualityComparer<T> : IEqualityComparer<T>
    {
        public static GenericEqualityComparer<T> CreateInstance(
            Func<T, T, bool> equals, Func<T, int> getHashCode = null)
        {
            if (equals == null) { throw new ArgumentNullException("equals"); }

            // The hash delegate must agree with equals: items that _equals calls equal need equal
            // hashes, or hashed lookups miss them.
            return new GenericEqualityComparer<T>(equals, getHashCode ?? GetStandardHashCode);
        }

        private readonly Func<T, T, bool> _equals;
        private readonly Func<T, int> _getHashCode;

        private GenericEqualityComparer(Func<T, T, bool> equals, Func<T, int> getHashCode)
        {
            _equals = equals;
            _getHashCode = getHashCode;
        }

        public bool Equals(T x, T y)
        {
            return _equals.Invoke(x, y);
        }

        public int GetHashCode(T obj)
        {
            return _getHashCode.Invoke(obj);
        }

        private static int GetStandardHashCode(T obj)
        {
            // A null obj throws NullReferenceException here.
            return obj.GetHashCode();
        }
    }
}
