using System;
using System.ComponentModel;
using System.Reflection;

namespace QuadaRo.Shared.NotifyPropertyChanged
{
    internal static class NotifyPropertyChangedHelper
    {
        /// <summary>
        /// Non-public instance properties pass the check. Static ones do not.
        /// </summary>
        private const BindingFlags BindingFieldFlags =
            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <exception cref="ArgumentException">Thrown when property can't be found.</exception>
        internal static void VerifyProperty(INotifyPropertyChanged obj, string objName, string propertyName)
        {
            // make sure the possed in string is valid for use.
            if (obj.GetType().GetProperty(propertyName, BindingFieldFlags) == null)
            {
                // The runtime type is searched, so properties of derived classes pass. A null name
                // makes GetProperty throw instead.
                throw new ArgumentException(
                    string.Format("{0} is not a property of the {1}.", propertyName, objName));
            }
        }
    }
}
