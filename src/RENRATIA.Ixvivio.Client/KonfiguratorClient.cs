/*
 * Talks to a remote configurator service for one project over HTTP with a bearer token, turning
 * JSON responses into model objects and images. Folder and startup calls sort their options the
 * same natural way, using GetNumericParts keys compared by LongArrayComparer, so "Item 9" comes
 * before "Item 10". Capability flags are fetched on the first query and cached in _features for
 * the instance's lifetime. SaveFiles calls GetEntry to list a folder, then downloads its files
 * through SaveFile in parallel. Both image loaders decode the bytes fully into frozen bitmaps that
 * can be handed to other threads.
 */
using RENRATIA.Ixvivio.Client.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace RENRATIA.Ixvivio.Client;

public class KonfiguratorClient : IKonfiguratorClient
{
    /// <summary>
    /// Read once per instance from the environment variable, with a fixed host as fallback; every
    /// request URL is this value with a path concatenated directly onto it.
    /// </summary>
    private readonly string _baseUrl = Environment.GetEnvironmentVariable("KONFIGURATOR_URL") ?? "https://konfigurator.example";
    private readonly string _projectId;
    private readonly string _accessToken;
    private readonly HttpClient _httpClient;
    /// <summary>
    /// Null means capabilities have not been loaded yet; GetCapabilities replaces it with a
    /// dictionary, and nothing in this class reloads it after that.
    /// </summary>
    private IDictionary<string, bool> _features = null;

    public KonfiguratorClient(string projectId, string accessToken)
    {
        _projectId = projectId;
        _accessToken = accessToken;
        // One HttpClient per instance; the bearer header set here goes out with every request, and
        // nothing in this class changes it after construction.
        _httpClient = new HttpClient();
        _httpClient.DefaultRequestHeaders.Clear();
        _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _accessToken);
    }

    public async Task<FolderNode> GetEntry(string identifier)
    {
        var response = await _httpClient.GetAsync($"{_baseUrl}/api/project/{_projectId}/folder/{identifier}");
        response.EnsureSuccessStatusCode();
        var content = await response.Content.ReadAsStringAsync();
        var result = JsonSerializer.Deserialize<FolderNode>(content, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        // client-side natural sort
        var comparer = LongArrayComparer();
        // Null options are dropped, then the rest are ordered by the numbers in Display, with ties
        // broken by Display ignoring case in the current culture. Example: "Size 10", "size 2",
        // "Size 2" become the two size 2 entries, tied on [2], followed by "Size 10".
        if (result?.Options != null)
            result.Options = result.Options
                .Where(opt => opt != null)
                .OrderBy(opt => GetNumericParts(opt.Display), comparer)
                .ThenBy(opt => opt.Display, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
        return result;
    }

    public async Task<BitmapImage> GetImage(string path)
    {
        // The path is appended right after the base URL with no separator, so it must bring its
        // own leading slash.
        var response = await _httpClient.GetAsync($"{_baseUrl}{path}");
        response.EnsureSuccessStatusCode();
        var imageData = await response.Content.ReadAsByteArrayAsync();

        var bitmap = new BitmapImage();
        using (var stream = new MemoryStream(imageData))
        {
            bitmap.BeginInit();
            // OnLoad decodes the whole image during EndInit, which is why the stream can be
            // disposed as soon as the using block ends.
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = stream;
            bitmap.EndInit();
            bitmap.Freeze(); // Make it cross-thread accessible
        }
        return bitmap;
    }

    public async Task<BitmapImage> GetImageOffline(string path)
    {
        // The file is read on a thread-pool thread so the caller's thread stays free; a missing
        // file surfaces as an exception from the awaited task.
        var bytes = await Task.Run(() => File.ReadAllBytes(path));
        var bitmap = new BitmapImage();
        using (var ms = new MemoryStream(bytes))
        {
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = ms;
            bitmap.EndInit();
            bitmap.Freeze();
        }
        return bitmap;

    }

    public async Task<InitialData> GetInitialData()
    {
        // The two-second limit covers the request; on timeout GetAsync throws an
        // OperationCanceledException, which this method does not catch.
        using var cts = new CancellationTokenSource(TimeSpan.FromMilliseconds(2000));
        var response = await _httpClient.GetAsync($"{_baseUrl}/api/project/{_projectId}", cts.Token);
        response.EnsureSuccessStatusCode();
        var content = await response.Content.ReadAsStringAsync();
        var result = JsonSerializer.Deserialize<InitialData>(content, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        var comparer = LongArrayComparer();
        // Same natural sort as GetEntry, applied to the startup node's options; a null Node leaves
        // the result as deserialized.
        if (result?.Node?.Options != null)
            result.Node.Options = result.Node.Options
                .Where(opt => opt != null)
                .OrderBy(opt => GetNumericParts(opt.Display), comparer)
                .ThenBy(opt => opt.Display, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
        return result;
    }

    // helper: lexicographic compare for arrays of longs (natural order)
    private static IComparer<long[]> LongArrayComparer()
        => Comparer<long[]>.Create((a, b) =>
        {
            // Null keys sort after every non-null key. Keys are compared element by element, and
            // an array that is a prefix of the other comes first: [1, 2] sorts before [1, 2, 3],
            // and [1, 10] sorts after [1, 9].
            if (a == b) return 0;
            if (a == null) return 1;
            if (b == null) return -1;
            var n = a.Length;
            var m = b.Length;
            var min = Math.Min(n, m);
            for (var i = 0; i < min; i++)
            {
                var cmp = a[i].CompareTo(b[i]);
                if (cmp != 0) return cmp;
            }
            return n.CompareTo(m);
        });

    /// <summary>
    /// Pulls each number out of s as a long, in order. A match is a run of digits that may have
    /// apostrophes, dots, commas or whitespace between them, and these are stripped before parsing,
    /// so "1'200 x 30" gives [1200, 30] and "1.5" gives [15]. Null, empty or digit-free text, and
    /// numbers too large for a long, become long.MaxValue, which pushes them toward the end.
    /// </summary>
    private static long[] GetNumericParts(string s)
    {
        if (string.IsNullOrEmpty(s)) return new long[] { long.MaxValue };
        var matches = Regex.Matches(s, @"\d[\d'.,\s]*\d|\d").Cast<Match>();
        var nums = matches.Select(m =>
        {
            var digits = Regex.Replace(m.Value, @"[^\d]", "");
            return long.TryParse(digits, out var v) ? v : long.MaxValue;
        }).ToArray();
        return nums.Length > 0 ? nums : new long[] { long.MaxValue };
    }

    public async Task<bool> IsCapabilityEnabled(string identifier)
    {
        // Only the first call fetches the flags; later calls read the cached dictionary.
        if (_features == null)
        {
            await GetCapabilities();
        }

        // Any identifier the service did not return counts as disabled.
        if (_features.ContainsKey(identifier))
        {
            return _features[identifier];
        }

        return false;
    }

    /// <summary>
    /// A non-success status, an unreachable host or no answer within two seconds all report
    /// offline; any other exception still propagates.
    /// </summary>
    public async Task<bool> IsOnline()
    {
        using var cts = new CancellationTokenSource(TimeSpan.FromMilliseconds(2000));
        try
        {
            var response = await _httpClient.GetAsync($"{_baseUrl}/api/status", cts.Token);
            return response.IsSuccessStatusCode;
        }
        catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
        {
            // Unreachable host or timeout: offline.
            return false;
        }
    }

    private async Task GetCapabilities()
    {
        var response = await _httpClient.GetAsync($"{_baseUrl}/api/project/{_projectId}/capabilities");
        response.EnsureSuccessStatusCode();
        var content = await response.Content.ReadAsStringAsync();
        var result = JsonSerializer.Deserialize<CapabilitiesResponse>(content, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });

        // A missing capability list gives an empty dictionary, which still counts as loaded, so
        // the flags are not fetched again; duplicate identifiers make ToDictionary throw.
        var r = result?.Capabilities ?? Enumerable.Empty<CapabilityModel>();
        _features = r.ToDictionary(x => x.Identifier, x => x.Enabled);
    }

    public async Task SaveFiles(string folderId, string savePath)
    {
        // CreateDirectory also creates any missing parent directories, before any download starts.
        if (!Directory.Exists(savePath))
        {
            Directory.CreateDirectory(savePath);
        }

        var entries = await GetEntry(folderId);

        // All files download at once; the task completes when every download has finished and
        // faults if any of them fails.
        await Task.WhenAll(entries.Files.Select(file => SaveFile(file.Id.ToString(), savePath)));
    }

    public async Task<string> SaveFile(string fileId, string savePath)
    {
        var response = await _httpClient.GetAsync($"{_baseUrl}/api/project/{_projectId}/files/{fileId}/content");

        response.EnsureSuccessStatusCode();

        // The name comes from the Content-Disposition header, with surrounding quotes trimmed and
        // any directory part dropped, so the file is written directly under savePath.
        var filename = Path.GetFileName(response.Content.Headers.ContentDisposition.FileName?.Trim('"'));
        var filePath = Path.Combine(savePath, filename);

        // FileMode.Create overwrites any existing file with the same name.
        using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
        {
            await response.Content.CopyToAsync(fileStream);
        }

        return filePath;
    }
}
