/*
 * Checks each customization query against fixed expected answers, so the host configuration behind
 * the plug-in must hold exactly these values.
 */
using Xunit;

namespace QuadaRo.Shared.Tests
{
    public class CustomizationTests
    {
        [Fact]
        public void EveryQueryAnswersFromThePlugInInTheLibFolder()
        {
            // ManagedCustomizationInterface reads each answer from appSettings under the query's
            // method name. It parses the flags with bool.Parse and the locale ID as an
            // invariant-culture long.
            using (var customization = new Customization())
            {
                Assert.True(customization.IsOptionsTradingEnabled());
                Assert.False(customization.IsForexTradingEnabled());
                Assert.True(customization.IsEquitiesTradingEnabled());
                Assert.True(customization.IsFuturesTradingEnabled());
                Assert.True(customization.IsJpEquitiesMarket());
                Assert.False(customization.ShouldShowBetaSection());
                Assert.True(customization.IsCustomBetaSection());
                Assert.True(customization.CanShowExpirationWarning());
                Assert.True(customization.IsSortingAllowedInAppLauncher());
                Assert.Equal("http://localhost/quadaro/download", customization.GetDownloadURL());
                Assert.Equal("<TextBlock Text=\"Beta\" />", customization.GetCustomBetaXaml());
                Assert.Equal("QuadaRo.FirstTimeUser.dll", customization.GetPlatformFirstTimeUserAssembly());
                // The L suffix makes the expected value a long, which matches
                // GetCommonUserLocaleID's return type.
                Assert.Equal(1041L, customization.GetCommonUserLocaleID());
            }
        }
    }
}
