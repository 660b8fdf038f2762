using System;
using System.IO;
using System.Xml.Serialization;
using Identity.Product.Services;
using Identity.Product.Services.Impl;
using Identity.Product.Services.Migration.Snapshots;
using Identity.Product.Services.Model;
using Xunit;

namespace Tests.IdentityProductServices
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own empty temp folder, and
    /// Dispose removes it with everything written inside.
    /// </summary>
    public class IdentityServicesTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so parallel runs never share a
        /// folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "identity-tests-" + Guid.NewGuid().ToString("N"));

        public IdentityServicesTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Every field is set away from its default, so a round trip proves each one was carried
        /// and not just left at a fresh profile's value.
        /// </summary>
        private static UserProfile SignedInProfile()
        {
            var profile = new UserProfile { HasAccount = true, TrialExtensionExpirationNotifications = 2, KeyPollingDisabled = true };
            profile.Token.AccessToken = "access";
            profile.Token.RefreshToken = "refresh";
            // The token was created a minute ago with 3600 seconds to live, so it is still live
            // even with the minute-early expiry checked below.
            profile.Token.CreationTime = DateTime.Now.AddMinutes(-1);
            profile.Token.ExpiresIn = 3600;
            profile.Token.ObsaDexId = "id-1";
            profile.User.DisplayName = "Ada";
            profile.User.ProfileName = "ada";
            profile.User.EmailAddress = "ada@example.invalid";
            return profile;
        }

        [Fact]
        public void ATokenSurvivesEncryptionAndAnEmptyOneStaysEmpty()
        {
            // The "é" checks that non-ASCII text survives the round trip.
            var encrypted = AccountController.EncryptToken("access-token-é");

            Assert.NotEqual("access-token-é", encrypted);
            Assert.Equal("access-token-é", AccountController.DecryptToken(encrypted));
            // Empty in gives empty out, and a null to decrypt gives empty rather than throwing.
            Assert.Equal(string.Empty, AccountController.EncryptToken(string.Empty));
            Assert.Equal(string.Empty, AccountController.DecryptToken(null));
        }

        [Fact]
        public void AProfileWrittenToTheCacheIsRestoredIntoAFreshProfile()
        {
            // Cache files are named by the prefix plus a four-part version, the only form
            // ParseVersion accepts.
            var file = Path.Combine(_folder, ProfileCache.GetCacheFilenamePrefix() + "1.2.3.4");
            ProfileCache.WriteAs(SignedInProfile(), file);

            // A fresh profile, so every value asserted below can only have come from the file.
            var restored = new UserProfile();
            ProfileCache.RestoreFrom(restored, file, "Snagit", false);

            Assert.True(restored.IsSignedIn);
            Assert.True(restored.HasAccount);
            Assert.True(restored.KeyPollingDisabled);
            Assert.Equal(2, restored.TrialExtensionExpirationNotifications);
            Assert.Equal("access", restored.Token.AccessToken);
            Assert.Equal("id-1", restored.Token.ObsaDexId);
            Assert.Equal("Ada", restored.User.DisplayName);
            // The raw file must not show the display name as readable text.
            Assert.DoesNotContain("Ada", File.ReadAllText(file));
        }

        [Fact]
        public void ALegacyCacheOfAReleasedVersionIsMigratedFromAKnownFolder()
        {
            // The migration looks in this fixed application-data folder, not the temp one, so the
            // test writes there and records whether the folder already existed.
            var known = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ObsaDex\\Snagit 14\\Identity");
            var existed = Directory.Exists(known);
            Directory.CreateDirectory(known);
            var legacy = Path.Combine(known, ProfileCache.GetCacheFilenamePrefix() + "1.0.8.13");
            var unreleased = Path.Combine(known, ProfileCache.GetCacheFilenamePrefix() + "1.0.8.14");
            try
            {
                var original = new OriginalUserProfile
                {
                    TechSmithId = "legacy-id",
                    DisplayName = "Grace",
                    HasAccount = true,
                    IsActivated = true,
                    Token = new OriginalToken { AccessToken = "old-access", RefreshToken = "old-refresh", CreationTime = DateTime.Now, ExpiresIn = 3600 },
                };
                // This is a local function so the second case can rewrite the same file after
                // changing original. It XML-serialises the old layout and encrypts it with
                // Crypto.Encrypt.
                void WriteLegacy()
                {
                    using (var xml = new MemoryStream())
                    {
                        new XmlSerializer(typeof(OriginalUserProfile)).Serialize(xml, original);
                        using (var encrypted = Crypto.Encrypt(xml))
                            File.WriteAllBytes(legacy, encrypted.ToArray());
                    }
                }
                WriteLegacy();
                ProfileCache.WriteAs(SignedInProfile(), unreleased);

                var profile = new UserProfile();
                // The given path doesn't exist, which sends the restore to the known folder.
                ProfileCache.RestoreFrom(profile, Path.Combine(known, "missing"), "Snagit 2024", true);

                Assert.Equal("Grace", profile.User.DisplayName);
                // The old id field lands in Token.ObsaDexId, and IsActivated moves onto the token.
                Assert.Equal("legacy-id", profile.Token.ObsaDexId);
                Assert.Equal("old-refresh", profile.Token.RefreshToken);
                Assert.True(profile.Token.IsActivated);
                Assert.True(profile.HasAccount);

                // An old cache without a token still migrates the rest.
                original.Token = null;
                WriteLegacy();
                var withoutToken = new UserProfile();
                ProfileCache.RestoreFrom(withoutToken, Path.Combine(known, "missing"), "Snagit 2024", true);
                Assert.Equal("legacy-id", withoutToken.Token.ObsaDexId);
                Assert.True(withoutToken.HasAccount);
                Assert.Throws<NotImplementedException>(() => ProfileCache.RestoreFrom(new UserProfile(), Path.Combine(_folder, "missing"), "Snagit", true));
            }
            finally
            {
                File.Delete(legacy);
                File.Delete(unreleased);
                // Remove the folder only if this test made it. The non-recursive delete throws
                // rather than remove files left there by others.
                if (!existed)
                    Directory.Delete(known);
            }
        }

        [Fact]
        public void VersionsCompareOnNormalisedFourPartNumbers()
        {
            Assert.True(Helpers.MajorVersionGtEq("18.1", "18.0.5"));
            Assert.True(Helpers.MajorVersionGtEq("19", "18.9.9.9"));
            Assert.False(Helpers.MajorVersionGtEq("17.9", "18"));
            Assert.True(Helpers.MajorVersionGtEq("", null));
            // Missing parts count as zero and parts past the fourth are dropped, so 1.2 equals
            // 1.2.0.0.7. 1.10 > 1.9 shows this is not a string comparison.
            Assert.True(Helpers.VersionCompare("1.2", "1.2.0.0.7", (a, b) => a == b));
            Assert.True(Helpers.VersionCompare("1.10", "1.9", (a, b) => a > b));

            Assert.True(ProfileCache.ParseVersion(Path.Combine(_folder, ProfileCache.GetCacheFilenamePrefix() + "12.0.1.5"), out var version));
            Assert.Equal(new Version(12, 0, 1, 5), version);
            // Only the prefix followed by exactly four parts parses. Three parts, another prefix
            // or a bare folder path all fail.
            Assert.False(ProfileCache.ParseVersion(ProfileCache.GetCacheFilenamePrefix() + "12.0.1", out _));
            Assert.False(ProfileCache.ParseVersion("someone.else.12.0.1.5", out _));
            Assert.False(ProfileCache.ParseVersion(_folder + Path.DirectorySeparatorChar, out _));
        }

        [Fact]
        public void ATokenExpiresAMinuteEarlyAndACopyFromTheFutureRevokesIt()
        {
            // A minute early means expiry at 3600 − 60 = 3540 seconds, so a token 3000 seconds old
            // is live and one 3545 seconds old is expired.
            var token = new Token { AccessToken = "a", CreationTime = DateTime.Now.AddSeconds(-3000), ExpiresIn = 3600 };
            Assert.False(token.IsExpired);
            token.CreationTime = DateTime.Now.AddSeconds(-3545);
            Assert.True(token.IsExpired);

            token.MemberwiseCopy(new Token { AccessToken = "b", RefreshToken = "r", CreationTime = DateTime.Now, ExpiresIn = 60, ObsaDexId = "x" });
            Assert.Equal("b", token.AccessToken);
            Assert.Equal("x", token.ObsaDexId);
            // A source created in the future doesn't overwrite; it clears both tokens, and so does
            // a null source.
            token.MemberwiseCopy(new Token { AccessToken = "c", CreationTime = DateTime.Now.AddHours(1) });
            Assert.Equal(string.Empty, token.AccessToken);
            Assert.Equal(string.Empty, token.RefreshToken);
            token.AccessToken = "d";
            token.MemberwiseCopy(null);
            Assert.Equal(string.Empty, token.AccessToken);
        }

        [Fact]
        public void AProfileIsSignedInWithALiveAccessTokenOrAnyRefreshToken()
        {
            var profile = new UserProfile();
            Assert.False(profile.IsSignedIn);
            // RefreshableToken holds only while there is a refresh token and no live access token.
            // A refresh token alone counts as signed in.
            Assert.False(profile.RefreshableToken);

            profile.Token.RefreshToken = "refresh";
            Assert.True(profile.IsSignedIn);
            Assert.True(profile.RefreshableToken);

            profile.Token.AccessToken = "access";
            profile.Token.CreationTime = DateTime.Now;
            profile.Token.ExpiresIn = 3600;
            Assert.False(profile.RefreshableToken);

            profile.OnSignOut();
            Assert.False(profile.IsSignedIn);

            var copy = SignedInProfile();
            // User is taken by reference, while the token's values are copied into the existing
            // Token object.
            profile.MemberwiseCopy(copy);
            Assert.Same(copy.User, profile.User);
            Assert.NotSame(copy.Token, profile.Token);
            Assert.True(profile.IsSignedIn);
            profile.MemberwiseCopy(null);
            Assert.False(profile.IsSignedIn);
            // A null copy clears the user as well as the token.
            Assert.Equal(string.Empty, profile.User.DisplayName);
        }

        [Fact]
        public void ALicenseCopyKeepsAValidCreationTimeAndClearEmptiesIt()
        {
            var license = new License();
            license.MemberwiseCopy(new License { Key = "K", KeyType = License.KeyTypeEnum.SingleUser, KeyVersion = 3, SendKeyPending = true, CreateTime = new DateTime(2020, 5, 1) });
            Assert.Equal("K", license.Key);
            Assert.Equal(new DateTime(2020, 5, 1), license.CreateTime);

            license.MemberwiseCopy(new License { Key = "L" });
            // A default CreateTime (year 1) becomes 1601-01-01, the start of the Windows FILETIME
            // range.
            Assert.Equal(new DateTime(1601, 1, 1), license.CreateTime);

            license.Clear();
            Assert.Equal(string.Empty, license.Key);
            Assert.Equal(License.KeyTypeEnum.Evaluation, license.KeyType);
            Assert.False(license.SendKeyPending);
            license.Key = "M";
            license.MemberwiseCopy(null);
            Assert.Equal(string.Empty, license.Key);
        }

        [Fact]
        public void KeyPollingKeepsTheFirstDenialActionWhileActiveAndRunsItOnce()
        {
            var monitor = new KeyPollingMonitor();
            var runs = "";
            monitor.RegisterDenialAction(() => runs += "first;");
            monitor.Active = true;
            // This is registered while Active, so it is ignored and the first action stays.
            monitor.RegisterDenialAction(() => runs += "second;");

            monitor.Denied();
            // The second denial runs nothing, because the first one ran the action and turned
            // Active off.
            monitor.Denied();

            Assert.Equal("first;", runs);
            Assert.False(monitor.Active);

            monitor.Active = true;
            monitor.RegisterDenialAction(() => runs += "third;");
            // After Reset a denial runs nothing: neither the first action nor the one registered
            // while active.
            monitor.Reset();
            monitor.Denied();
            Assert.Equal("first;", runs);
        }

        [Fact]
        public void AKeyIsMaskedButForItsLastFiveCharacters()
        {
            // Only the last five characters show, placed in the last group of a fixed
            // xxxxx-xxxxx-xxxxx-xxxxx layout. A shorter key is padded with x on the left.
            Assert.Equal("xxxxx-xxxxx-xxxxx-DEF45", "ABC12-DEF45".MaskedKey());
            Assert.Equal("xxxxx-xxxxx-xxxxx-xxxAB", "AB".MaskedKey());
            Assert.Equal(string.Empty, string.Empty.MaskedKey());
        }

        [Fact]
        public void SnapshotsUpTo1_0_8_13AreTheOriginalLayout()
        {
            Assert.IsType<OriginalSnapshot>(SnapshotFactory.GetSnapshot(new Version(1, 0, 8, 13)));
            Assert.IsType<OriginalSnapshot>(SnapshotFactory.GetSnapshot(new Version(1, 0, 8, 2)));
            Assert.IsType<CurrentSnapshot>(SnapshotFactory.GetSnapshot(new Version(2, 12, 0, 0)));
        }
    }
}
