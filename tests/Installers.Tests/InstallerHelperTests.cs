/*
 * Runs two helper programs under Mono, each against a fresh private LocalMachine. Each test seeds
 * the keys that one helper reads, then checks its exit code and what it wrote under ProductKey.
 * Every test disposes its MonoRegistry, so no registry state carries over from one test to the
 * next.
 */
using Xunit;

namespace Installers.Tests
{
    public class InstallerHelperTests
    {
        const string Clsid = @"SOFTWARE\Wow6432Node\Classes\CLSID";
        const string ProductKey = Clsid + @"\{28348216-4658-427C-AD63-EBADD20F1ED2}";
        const string InstalledVersions = @"SOFTWARE\WOW6432Node\dotnet\Setup\InstalledVersions";
        const string AnnouncerEntry = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{467943E9-8D91-4CE4-871B-FB7489055423}";

        [Fact]
        public void Detects_framework_and_both_dotnet6_architectures()
        {
            using (var registry = new MonoRegistry())
            {
                registry.Set(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full", "Release", 528049);
                registry.Set(InstalledVersions + @"\x64\sdk", "6.0.100", 1);
                registry.Set(InstalledVersions + @"\x86\sharedfx\Microsoft.WindowsDesktop.App", "6.0.5", 1);
                // ProductKey lies beneath this key, which is created empty so the values written
                // under it can be read back.
                registry.CreateKey(Clsid);

                Assert.Equal(1, registry.Run("60.exe"));
                var values = registry.Values(ProductKey);
                foreach (var name in new[] { "480", "60", "6064", "6086" })
                    Assert.Equal("TRUE", values[name]);
            }
        }

        [Fact]
        public void Without_dotnet_key_exits_911_and_writes_false()
        {
            using (var registry = new MonoRegistry())
            {
                registry.CreateKey(Clsid);

                // The exit status the test sees keeps only its low 8 bits here, so 911 arrives as
                // 143 (911 - 3 × 256).
                Assert.Equal(911 % 256, registry.Run("60.exe"));
                var values = registry.Values(ProductKey);
                foreach (var name in new[] { "480", "60", "6064", "6086" })
                    Assert.Equal("FALSE", values[name]);
            }
        }

        [Fact]
        public void Uninstalls_the_announcer_and_clears_local_system()
        {
            using (var registry = new MonoRegistry())
            {
                // The Management stub lists this Uninstall entry as a Win32_Product whose Name is
                // this DisplayName.
                registry.Set(AnnouncerEntry, "DisplayName", "TELTATRA Announcer");

                Assert.Equal(0, registry.Run("A52112U.exe"));
                // The entry is gone because the stub's Uninstall method deletes that product's
                // registry key.
                Assert.False(registry.KeyExists(AnnouncerEntry));
                Assert.Equal("FALSE", registry.Values(ProductKey)["LocalSystem"]);
            }
        }

        [Fact]
        public void Without_the_announcer_writes_nothing()
        {
            using (var registry = new MonoRegistry())
            {
                Assert.Equal(0, registry.Run("A52112U.exe"));
                // Nothing in this test creates ProductKey, so its absence shows that the run wrote
                // nothing there.
                Assert.False(registry.KeyExists(ProductKey));
            }
        }
    }
}
