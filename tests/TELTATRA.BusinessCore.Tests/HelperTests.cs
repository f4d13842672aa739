/*
 * Tests the BusinessCore helpers: the logger's file sink and redaction, the registry helper,
 * CryptoHelper, typed AppSettings reads, PortFinder, ActionRetry, AsyncMessage and the
 * ObservableDictionary event stream. Some tests depend on static state set up from an app config
 * file or the registry path. Those run their code in a fresh AppDomain through IsolatedDomain,
 * passing values in with SetData and reading them there with GetData. Test parallelization is
 * turned off for the whole assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.ObservableDictionary;
using TELTATRA.ContractsCore.DistributedObserver;
using Xunit;

// Mono can crash when test classes load assemblies and AppDomains at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELTATRA.BusinessCore.Tests
{
    /// <summary>
    /// Runs a static method in a fresh AppDomain with its own configuration file, so the Logger's and
    /// Mono's registry static state start from that configuration.
    /// </summary>
    internal static class IsolatedDomain
    {
        /// <summary>
        /// Writes appSettingsXml into the appSettings section of a uniquely named temporary config
        /// file. It then creates a domain that shares this domain's base directory but reads that
        /// file, and optionally stores data under dataKey. After that it runs the callback and
        /// unloads the domain even if the callback throws.
        /// </summary>
        public static void Run(CrossAppDomainDelegate action, string appSettingsXml, string dataKey = null, string data = null)
        {
            var config = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            File.WriteAllText(config, "<?xml version=\"1.0\"?><configuration><appSettings>" + appSettingsXml + "</appSettings></configuration>");
            var domain = AppDomain.CreateDomain(Guid.NewGuid().ToString(), null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                // SetData runs before DoCallBack so the callback can read the value with GetData
                // inside the new domain.
                if (dataKey != null) domain.SetData(dataKey, data);
                domain.DoCallBack(action);
            }
            finally
            {
                // Unloading discards the domain's static state, so each Run starts from its own
                // configuration.
                AppDomain.Unload(domain);
            }
        }
    }

    public class LoggerTests
    {
        /// <summary>
        /// Runs inside the isolated domain: it registers a value for redaction, then logs one error
        /// and one debug entry under event id 901.
        /// </summary>
        private static void WriteEntries()
        {
            Logger.AddToRedactedList("hunter2");
            Logger.Log(LogType.Error, 0, 901, "password is hunter2");
            Logger.Log(LogType.Debug, 0, 901, "debug entry is filtered out");
        }

        [Fact]
        public void FileSinkWritesFilteredEntriesWithSecretsRedacted()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            // The settings route logs to the file sink with the Default flags; those flags are
            // expected to let the error through and filter out the debug entry.
            IsolatedDomain.Run(WriteEntries,
                "<add key=\"logSinks\" value=\"LogToFile\"/><add key=\"loggingFlags\" value=\"Default\"/><add key=\"LogFileName\" value=\"" + file + "\"/>");

            var text = File.ReadAllText(file);
            Assert.Contains("***** ERROR *****", text);
            Assert.Contains("Event: 901", text);
            // The seven-character redacted value is expected to become a fixed eight asterisks,
            // not one per character.
            Assert.Contains("password is ********", text);
            Assert.DoesNotContain("hunter2", text);
            Assert.DoesNotContain("debug entry", text);
        }
    }

    public class RegistryHelperTests
    {
        /// <summary>
        /// Points Mono's registry at the folder passed as "registry" data, then writes a value and
        /// reads it back along with a name that was never written.
        /// </summary>
        private static void SetAndGet()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", (string)AppDomain.CurrentDomain.GetData("registry"));
            RegistryHelper.SetValueToRegistry("InstallPath", @"C:\TELTATRA");
            AppDomain.CurrentDomain.SetData("read", RegistryHelper.GetValueFromRegistry("InstallPath", "none"));
            AppDomain.CurrentDomain.SetData("missing", RegistryHelper.GetValueFromRegistry("NoSuchValue", "none"));
        }

        /// <summary>
        /// "none" is the default, so it comes back for the name that was never written.
        /// </summary>
        private static void Read()
        {
            Assert.Equal(@"C:\TELTATRA", RegistryHelper.GetValueFromRegistry("InstallPath", "none"));
            Assert.Equal("none", RegistryHelper.GetValueFromRegistry("NoSuchValue", "none"));
        }

        [Fact]
        public void ValuesAreStoredUnderTheProductKeyAndMissingOnesGiveTheDefault()
        {
            var registry = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(registry);
            // The first domain writes under the temporary folder. The file check shows the value
            // reached disk, and a second, fresh domain reading it shows it outlives the first
            // domain's static state.
            IsolatedDomain.Run(SetAndGet, string.Empty, "registry", registry);
            Assert.NotEmpty(Directory.GetFiles(registry, "*", SearchOption.AllDirectories));
            IsolatedDomain.Run(SetAndGetCheck, string.Empty, "registry", registry);
        }

        private static void SetAndGetCheck()
        {
            // Sets MONO_REGISTRY_PATH before any registry call in this domain, as SetAndGet does.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", (string)AppDomain.CurrentDomain.GetData("registry"));
            Read();
        }
    }

    public class CryptoHelperTests
    {
        [Fact]
        public void EncryptedTextDecryptsToTheOriginal()
        {
            var crypto = new CryptoHelper();
            // DataProtectionScope.CurrentUser ties the ciphertext to the current user account, so
            // decrypting with the same scope in the same run gives the original back.
            var encrypted = crypto.GetEncryptString("secret text", DataProtectionScope.CurrentUser);

            Assert.True(encrypted.Succeeded);
            Assert.NotEqual("secret text", encrypted.Result);
            Assert.Equal("secret text", crypto.GetDecryptString(encrypted.Result, DataProtectionScope.CurrentUser).Result);
        }

        [Fact]
        public void TextThatIsNotEncryptedGivesTheDecryptionError()
        {
            // DecryptString reports the failure in its result rather than throwing, and
            // GetResultOrErrorMessage turns that failure into the fixed message.
            var result = new CryptoHelper().DecryptString("not encrypted");

            Assert.False(result.Succeeded);
            Assert.Equal("The value could not be decrypted.", new CryptoHelper().GetResultOrErrorMessage(result));
        }
    }

    public class AppSettingsTests
    {
        /// <summary>
        /// Builds AppSettings over an in-memory configuration so each test controls exactly which
        /// keys exist.
        /// </summary>
        private static AppSettings Settings(Dictionary<string, string> values) =>
            new AppSettings(new ConfigurationBuilder().AddInMemoryCollection(values).Build(), new RuntimeLogger());

        [Fact]
        public void ValuesAreReadTypedAndMissingOrUnreadableOnesGiveTheDefault()
        {
            var settings = Settings(new Dictionary<string, string> { ["NavigationPort"] = "4020", ["MinPort"] = "not a number" });

            // TryGetValue converts to the default's type: "4020" becomes the int 4020 and a
            // missing key gives 7. "not a number" cannot be read as ushort, so 4021 comes back,
            // while GetValue reports that same failure in its result.
            Assert.Equal(4020, settings.TryGetValue("NavigationPort", 1));
            Assert.Equal(7, settings.TryGetValue("Missing", 7));
            Assert.Equal((ushort)4021, settings.TryGetValue("MinPort", (ushort)4021));
            Assert.False(settings.GetValue("MinPort", (ushort)4021).Succeeded);
        }
    }

    public class PortFinderTests
    {
        /// <summary>
        /// Each PortFinder gets its own in-memory settings and module information with only Type
        /// set.
        /// </summary>
        private static PortFinder Finder(string moduleType, Dictionary<string, string> values) =>
            new PortFinder(new RuntimeLogger(), new AppSettings(new ConfigurationBuilder().AddInMemoryCollection(values).Build(), new RuntimeLogger()),
                new ModuleInformation { Type = moduleType });

        [Fact]
        public void NavigationGetsItsConfiguredPort()
        {
            // A Navigation module is expected to get exactly the one port from the NavigationPort
            // key.
            var result = Finder("Navigation", new Dictionary<string, string> { ["NavigationPort"] = "4999" }).GetModulePorts();

            Assert.Equal(new List<int> { 4999 }, result.Result);
        }

        [Fact]
        public void OtherModulesGetTheFreePortsOfTheirRange()
        {
            // Port 0 lets the OS pick a free loopback port; keeping the listener open keeps that
            // port busy for the check.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var used = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                // The range is the busy port and its two neighbours: for a busy port of 50000 it
                // runs from 49999 to 50001, and only the neighbours may be returned.
                var range = new Dictionary<string, string> { ["MinPort"] = (used - 1).ToString(), ["MaxPort"] = (used + 1).ToString() };
                var ports = Finder("Dispatcher", range).GetModulePorts().Result;

                Assert.DoesNotContain(used, ports);
                Assert.All(ports, p => Assert.InRange(p, used - 1, used + 1));
            }
            finally
            {
                // Stopping in finally frees the port even if an assertion fails.
                listener.Stop();
            }
        }
    }

    public class ActionRetryTests
    {
        [Fact]
        public async Task FailedActionIsRetriedUntilItSucceeds()
        {
            var calls = 0;
            // The action returns false on the first two calls and true on the third. Start keeps
            // retrying with the 1 ms delay until then, leaving calls at 3.
            var retry = new ActionRetry(() => Task.FromResult(++calls == 3),
                new List<ActionRetryConfiguration> { new ActionRetryConfiguration { AttemptDelay = TimeSpan.FromMilliseconds(1) } }, new RuntimeLogger());

            await retry.Start(CancellationToken.None);

            Assert.Equal(3, calls);
        }

        [Fact]
        public async Task RetryingStopsWhenCancelledAndThrowingActionsCountAsFailures()
        {
            var calls = 0;
            var cancel = new CancellationTokenSource();
            // The action throws on every call and cancels the token on its second call. Start is
            // expected to count the exceptions as failures, let none escape, and stop before a
            // third call.
            var retry = new ActionRetry(() =>
                {
                    if (++calls == 2) cancel.Cancel();
                    throw new InvalidOperationException("fails");
                },
                new List<ActionRetryConfiguration> { new ActionRetryConfiguration { AttemptDelay = TimeSpan.FromMilliseconds(1) } }, new RuntimeLogger());

            await retry.Start(cancel.Token);

            Assert.Equal(2, calls);
        }
    }

    public class AsyncMessageTests
    {
        [Fact]
        public async Task WaitReturnsTheFirstExpectedMessage()
        {
            // The predicate accepts only values above 10, so 3 is skipped and the pending wait
            // completes with 42.
            using var message = new AsyncMessage<int>(value => value > 10);
            // The wait starts before anything is enqueued, so both messages arrive while it is
            // pending.
            var waiting = message.WaitForMessage(TimeSpan.FromSeconds(5));

            await message.EnqueueMessage(3);
            await message.EnqueueMessage(42);

            Assert.Equal(42, await waiting);
        }

        [Fact]
        public async Task WaitGivesTheTimeoutResponseWhenNoMessageArrives()
        {
            using var message = new AsyncMessage<int>();

            // With no message within 50 ms, the wait returns the given timeout response, -1.
            Assert.Equal(-1, await message.WaitForMessage(TimeSpan.FromMilliseconds(50), -1));
        }
    }

    public class ObservableDictionaryTests
    {
        /// <summary>
        /// Minimal ICloneable value; Clone copies Text into a new instance.
        /// </summary>
        private class Value : ICloneable
        {
            public string Text { get; set; }
            public object Clone() => new Value { Text = Text };
        }

        [Fact]
        public async Task ReaderStartsWithASnapshotThenStreamsTheChangesInOrder()
        {
            var dictionary = new ObservableDictionary<string, Value>();
            dictionary.Add("old", new Value { Text = "0" });
            var tracker = new ObservableDictionaryEventTracker<string, Value>();
            // The tracker is initialized from the dictionary before the reader exists, so the
            // reader starts from the entry already present.
            tracker.Initialize(dictionary);
            var reader = new ObservableDictionaryEventReaderFactory<string, Value>(tracker).CreateReader();
            // The token cancels after 10 seconds, so a missing event ends the wait instead of
            // hanging the test.
            var events = reader.ReadEvents(new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token).GetAsyncEnumerator();

            var first = new List<DictionaryChangedEvent<string, Value>>();
            // The snapshot is expected as a Clear event followed by one event per existing entry,
            // here two events for the single "old" key.
            for (var i = 0; i < 2 && await events.MoveNextAsync(); i++) first.Add(events.Current);

            // These changes come after the snapshot has been read, so they arrive as live events.
            dictionary.Add("a", new Value { Text = "1" });
            dictionary["a"] = new Value { Text = "2" };
            dictionary.Remove("a");

            var changes = new List<DictionaryChangedEvent<string, Value>>();
            // Add, indexer assignment to an existing key and Remove are expected as Add, Replace
            // and Remove in that order, with Replace carrying the new value.
            for (var i = 0; i < 3 && await events.MoveNextAsync(); i++) changes.Add(events.Current);

            Assert.Equal(ChangeAction.Clear, first[0].Action);
            Assert.Equal("old", first[1].Key);
            Assert.Equal(new[] { ChangeAction.Add, ChangeAction.Replace, ChangeAction.Remove }, changes.Select(e => e.Action).ToArray());
            Assert.Equal("2", changes[1].Value.Text);
        }
    }
}
