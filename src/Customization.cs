/*
 * Loads one assembly from the library folder, creates one instance of a named type from it, and
 * answers each query by calling a same-named public instance method on that instance through
 * late-bound reflection. The three static fields are built in declaration order on the first use
 * of the class, each from the one before it, and every instance of this class reads the same
 * shared object. Some queries catch MissingMethodException and return a fixed default, so they
 * still answer when the loaded type lacks that method. The others let the exception reach the
 * caller.
 */
using System;
using System.Reflection;
using TsShareNet;

namespace QuadaRo.Shared {
    public class Customization : IDisposable {
        /// <summary>
        /// Static initializers run in textual order, so this field must stay above the two that
        /// depend on it. If loading fails, the first access to the class throws
        /// TypeInitializationException, and the class stays unusable for the rest of the process.
        /// </summary>
        private static readonly Assembly m_AssemblyCustomization = GetCustomizationAssembly();

        private static readonly Type m_typeCustomization = GetCustomizationType();

        private static readonly object m_objCustomization = GetCustomizationObject();

        private static Assembly GetCustomizationAssembly() {
            // The file name is appended with no separator, so the folder string must already end
            // with one.
            return Assembly.LoadFrom(QuadaRoEnvironment.GetFolderPath(SpecialFolder.LIB) + "TSMixedModeUtils.dll");
        }

        private static Type GetCustomizationType() {
            // Assembly.GetType returns null when the name is not found, and the next step would
            // then throw ArgumentNullException during static initialization.
            return m_AssemblyCustomization.GetType("QuadaRo.Customization.ManagedCustomizationInterface");
        }

        private static object GetCustomizationObject() {
            // Uses the public parameterless constructor. The resulting object lives for the whole
            // process and is shared by all callers.
            return Activator.CreateInstance(m_typeCustomization);
        }

        public bool IsOptionsTradingEnabled() {
            // There is no catch here, so a missing method surfaces as MissingMethodException. A
            // null return would fail the unboxing cast to bool.
            return (bool) m_typeCustomization.InvokeMember("IsOptionsTradingEnabled", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, m_objCustomization, null);
        }

        public bool IsForexTradingEnabled() {
            return (bool) m_typeCustomization.InvokeMember("IsForexTradingEnabled", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, m_objCustomization, null);
        }

        public bool IsEquitiesTradingEnabled() {
            return (bool) m_typeCustomization.InvokeMember("IsEquitiesTradingEnabled", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, m_objCustomization, null);
        }

        public bool IsFuturesTradingEnabled() {
            return (bool) m_typeCustomization.InvokeMember("IsFuturesTradingEnabled", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, m_objCustomization, null);
        }

        public bool IsJpEquitiesMarket() {
            try {
                return (bool) m_typeCustomization.InvokeMember("IsJpEquitiesMarket", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, m_objCustomization, null);
            } catch (MissingMethodException e) {
                Console.WriteLine("Unable to call the IsJpEquitiesMarket method: {0}", e.Message);
            }
            return false;
        }

        public bool ShouldShowBetaSection() {
            try {
                return (bool) m_typeCustomization.InvokeMember("ShouldShowBetaSection", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, m_objCustomization, null);
            } catch (MissingMethodException e) {
                Console.WriteLine("Unable to call the ShouldShowBetaSection method: {0}", e.Message);
            }
            // Unlike the other fallbacks, a missing method here means the beta section is shown.
            return true;
        }

        public bool IsCustomBetaSection() {
            try {
                return (bool) m_typeCustomization.InvokeMember("IsCustomBetaSection", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, m_objCustomization, null);
            } catch (MissingMethodException e) {
                Console.WriteLine("Unable to call the IsCustomBetaSection method: {0}", e.Message);
            }
            return false;
        }

        public string GetDownloadURL() {
            try {
                return (string) m_typeCustomization.InvokeMember("GetDownloadURL", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, m_objCustomization, null);
            } catch (MissingMethodException e) {
                Console.WriteLine("Unable to call the GetDownloadURL method: {0}", e.Message);
            }
            // A missing method yields an empty string rather than null.
            return "";
        }

        public string GetCustomBetaXaml() {
            try {
                return (string) m_typeCustomization.InvokeMember("GetCustomBetaXaml", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, m_objCustomization, null);
            } catch (MissingMethodException e) {
                Console.WriteLine("Unable to call the GetCustomBetaXaml method: {0}", e.Message);
            }
            return "";
        }

        public string GetPlatformFirstTimeUserAssembly() {
            // Without a catch, callers get MissingMethodException when the method is absent. A
            // null result passes through the string cast as null.
            return (string) m_typeCustomization.InvokeMember("GetPlatformFirstTimeUserAssembly", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, m_objCustomization, null);
        }

        public long GetCommonUserLocaleID() {
            // Unboxing to long requires the target to return exactly a long. A boxed int, for
            // example, would throw InvalidCastException.
            return (long) m_typeCustomization.InvokeMember("GetCommonUserLocaleID", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, m_objCustomization, null);
        }

        public bool CanShowExpirationWarning() {
            try {
                if ((bool) m_typeCustomization.InvokeMember("CanShowExpirationWarning", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, m_objCustomization, null)) {
                    return true;
                }

                return false;
            } catch (MissingMethodException e) {
                Console.WriteLine("Unable to call the CanShowExpirationWarning method: {0}", e.Message);
            }
            return false;
        }

        public bool IsSortingAllowedInAppLauncher() {
            try {
                return (bool) m_typeCustomization.InvokeMember("IsSortingAllowedInAppLauncher", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, m_objCustomization, null);
            } catch (MissingMethodException e) {
                Console.WriteLine("Unable to call the IsSortingAllowedInAppLauncher method: {0}", e.Message);
            }
            return false;
        }

        /// <summary>
        /// Nothing to release: the loaded assembly and object are static and shared by every
        /// instance.
        /// </summary>
        public void Dispose() { }
    }
}
