/*
 * Wraps System.WeakReference with a Target typed as T, so callers read the target without casting.
 * Target yields null once the object has been collected.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;

namespace QuadaRo.Shared
{
    [Serializable]
    [ComVisible(true)]
    [SecurityPermission(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
    public class WeakReference<T> : WeakReference
        where T : class
    {
        [TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
        public WeakReference(T target, bool trackResurrection = false)
            : base(target, trackResurrection)
        { }

        /// <summary>
        /// Deserialization of this [Serializable] type passes through this constructor to rebuild
        /// the base weak-reference state.
        /// </summary>
        [SecuritySafeCritical]
        protected WeakReference(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public new virtual T Target
        {
            [SecuritySafeCritical]
            get { return (T) base.Target; }
            [SecuritySafeCritical]
            set { base.Target = value; }
        }
    }
}
