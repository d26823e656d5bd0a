using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using RENRATIA.Ixvivio.Client;
using Xunit;

namespace RENRATIA.Ixvivio.Tests
{
    /// <summary>
    /// The client against the replacement of the Konfigurator web service, serving the sample data.
    /// </summary>
    public class KonfiguratorClientTests : IAsyncLifetime
    {
        private const string PROJECT_ID = "sample";
        private const string ACCESS_TOKEN = "secret";
        private static readonly string SampleData = Path.Combine(AppContext.BaseDirectory, "sample-data");
        /// <summary>
        /// Port 0 lets the server pick a free port; the actual address is read from Urls after
        /// start.
        /// </summary>
        private readonly WebApplication server = KonfiguratorServer.Server.Create(0, PROJECT_ID, ACCESS_TOKEN, SampleData);

        public async Task InitializeAsync()
        {
            await server.StartAsync();
            // Set only after the start, because the tests create their clients later.
            Environment.SetEnvironmentVariable("KONFIGURATOR_URL", server.Urls.First());
        }

        public async Task DisposeAsync() => await server.DisposeAsync();

        [Fact]
        public async Task IsOnlineWhileTheServiceRunsAndOfflineWithNothingListening()
        {
            Assert.True(await new KonfiguratorClient(PROJECT_ID, ACCESS_TOKEN).IsOnline());

            // Once stopped, nothing listens at the address, so the second client reports offline.
            await server.StopAsync();

            Assert.False(await new KonfiguratorClient(PROJECT_ID, ACCESS_TOKEN).IsOnline());
        }

        [Fact]
        public async Task IsCapabilityEnabledAnswersFromTheProjectsCapabilities()
        {
            var client = new KonfiguratorClient(PROJECT_ID, ACCESS_TOKEN);

            Assert.True(await client.IsCapabilityEnabled("geometry-download"));
            // An identifier missing from the project's capabilities counts as disabled, like one
            // listed as false.
            Assert.False(await client.IsCapabilityEnabled("offline-edit"));
            Assert.False(await client.IsCapabilityEnabled("unknown"));
        }

        [Fact]
        public async Task SaveFileStoresTheFileUnderTheNameTheServiceGives()
        {
            var file = await FirstGeometryFile();
            var target = Directory.CreateTempSubdirectory().FullName;

            // The file id from the service's JSON is passed to the client as a string.
            var path = await new KonfiguratorClient(PROJECT_ID, ACCESS_TOKEN).SaveFile(file.GetProperty("id").ToString(), target);

            var name = file.GetProperty("name").GetString();
            Assert.Equal(Path.Combine(target, name), path);
            // The expected content is looked up by name anywhere under the sample data, so that
            // name must occur exactly once there.
            Assert.Equal(File.ReadAllText(Directory.GetFiles(SampleData, name, SearchOption.AllDirectories).Single()), File.ReadAllText(path));
        }

        /// <summary>
        /// Follows the first option down from the project's root to a folder with files.
        /// </summary>
        private async Task<JsonElement> FirstGeometryFile()
        {
            using var http = new HttpClient { BaseAddress = new Uri(server.Urls.First()) };
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", ACCESS_TOKEN);
            // Queries the service directly, without the client, using the bearer token it
            // requires.
            var folder = JsonDocument.Parse(await http.GetStringAsync($"/api/project/{PROJECT_ID}")).RootElement.GetProperty("node");
            // Takes the first option down until a level lists files; a level with neither files
            // nor options would make the index throw.
            while (folder.GetProperty("files").GetArrayLength() == 0)
            {
                var optionId = folder.GetProperty("options")[0].GetProperty("id");
                folder = JsonDocument.Parse(await http.GetStringAsync($"/api/project/{PROJECT_ID}/folder/{optionId}")).RootElement;
            }
            return folder.GetProperty("files")[0];
        }
    }
}
