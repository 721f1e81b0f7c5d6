// Stand-in for the brand's customization plug-in TSMixedModeUtils.dll, which can't be had here.
// It holds only the queries that QuadaRo.Shared.Customization invokes. Each answer is read from
// the host program's appSettings, the key being the method's name.
using System.Configuration;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace QuadaRo.Customization
{
    public class ManagedCustomizationInterface
    {
        public bool IsOptionsTradingEnabled() { return bool.Parse(Setting()); }

        public bool IsForexTradingEnabled() { return bool.Parse(Setting()); }

        public bool IsEquitiesTradingEnabled() { return bool.Parse(Setting()); }

        public bool IsFuturesTradingEnabled() { return bool.Parse(Setting()); }

        public bool IsJpEquitiesMarket() { return bool.Parse(Setting()); }

        public bool ShouldShowBetaSection() { return bool.Parse(Setting()); }

        public bool IsCustomBetaSection() { return bool.Parse(Setting()); }

        public bool CanShowExpirationWarning() { return bool.Parse(Setting()); }

        public bool IsSortingAllowedInAppLauncher() { return bool.Parse(Setting()); }

        public string GetDownloadURL() { return Setting(); }

        public string GetCustomBetaXaml() { return Setting(); }

        public string GetPlatformFirstTimeUserAssembly() { return Setting(); }

        public long GetCommonUserLocaleID() { return long.Parse(Setting(), CultureInfo.InvariantCulture); }

        private static string Setting([CallerMemberName] string query = null)
        {
            return ConfigurationManager.AppSettings[query];
        }
    }
}
