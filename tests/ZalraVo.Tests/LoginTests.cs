/*
 * Checks the credentials validator's per-field errors, read through its string indexer: null when
 * a field is valid, otherwise the localized message for that failure.
 */
using WPFLocalizeExtension.Engine;
using Xunit;
using ZalraVo.Terminal.PagesCollection;

namespace ZalraVo.Tests
{
    public class LoginTests
    {
        [Fact]
        public void Credentials_EmptyLoginAsksForIt_ForeignCharactersAskForACorrectOne_BlankServerIsMissing()
        {
            // A server made only of spaces counts as not specified.
            var credentials = new CredentialsValidation { Login = "", Server = "  " };
            Assert.Equal(LocalizeDictionary.GetLocalizedString("Strings", "specifyLogin", null), credentials["Login"]);
            Assert.Equal(LocalizeDictionary.GetLocalizedString("Strings", "specifyServer", null), credentials["Server"]);

            // A space makes the login invalid, while the underscore below is accepted.
            credentials.Login = "user 01";
            Assert.Equal(LocalizeDictionary.GetLocalizedString("Strings", "specifyCorrectLogin", null), credentials["Login"]);

            credentials.Login = "user_01";
            credentials.Server = "trade.local";
            Assert.Null(credentials["Login"]);
            Assert.Null(credentials["Server"]);
        }
    }
}
