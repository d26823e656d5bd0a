/*
 * Serves folder nodes, initial data, images and geometry files, either from the remote
 * konfigurator client or, when offline, from a directory tree under the data path. Initialize
 * should run first. It probes the remote side and loads initial data, and it switches to offline
 * mode when either step fails or the remote data is disabled. GetNode caches each node by id,
 * whichever source produced it. Offline, node ids and option ids are directory paths, so
 * GetGeometry can hand them back unchanged.
 */
using RENRATIA.Ixvivio.Client;
using RENRATIA.Ixvivio.Client.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace RENRATIA.Ixvivio.Data
{
    public class DataClient : IDataClient
    {
        private readonly IKonfiguratorClient _konfiguratorClient;
        private InitialData _initialData;
        private readonly string _dataPath;
        private const string INFO_TEXT_FILE_NAME = "Infotext.txt";
        private const string HEADER_TEXT_FILE_NAME = "Header Text.txt";
        private const string JSON_SEARCH_PATTERN = "*.json";

        /// <summary>
        /// Holds every node returned by GetNode for the lifetime of this instance; nothing here
        /// removes entries.
        /// </summary>
        private readonly MemoryCache _memoryCache = new MemoryCache();
        /// <summary>
        /// Starts true, so calls made before Initialize go to the remote client.
        /// </summary>
        private bool _isOnline = true;
        readonly IEnumerable<string> IMAGE_EXTENSIONS = new List<string> { ".png", ".jpg", ".jpeg" };
        /// <summary>
        /// Subfolder that receives geometry downloads; it is also hidden from offline option lists.
        /// </summary>
        string DOWNLOAD_FOLDER = "downloads";

        public DataClient(string projectId, string accessToken, string dataPath)
        {
            _konfiguratorClient = new KonfiguratorClient(projectId, accessToken);
            _dataPath = dataPath;
        }

        public async Task<FolderNode> GetNode(string parentId)
        {
            // The cache is checked before the mode, so a node cached while online is still served
            // after switching offline.
            if (_memoryCache.IsCached(parentId))
            {
                return _memoryCache.GetEntry(parentId);
            }

            FolderNode model;

            if (_isOnline)
            {
                model = await _konfiguratorClient.GetEntry(parentId);
            }
            else
            {
                model = LoadLocalItem(parentId);
            }

            _memoryCache.Store(parentId, model);

            return model;
        }

        public async Task Initialize()
        {
            try
            {
                // The return value is ignored; only an exception from this call sends control to
                // the fallback below.
                await _konfiguratorClient.IsOnline();
                _initialData = await _konfiguratorClient.GetInitialData();
                if (!_initialData.IsEnabled)
                {
                    throw new OperationCanceledException();
                }

                _isOnline = _initialData.IsEnabled;
            }
            catch
            {
                // An exception from local loading here, such as a missing data directory, is not
                // caught and leaves Initialize.
                _isOnline = false;
                _initialData = LoadLocalInitialData();
            }
        }

        private FolderNode LoadLocalItem(string parentId)
        {
            // Path.Combine returns parentId itself when it is rooted, and returns _dataPath when
            // it is empty.
            var dirPath = Path.Combine(_dataPath, parentId);

            if (!Directory.Exists(dirPath))
            {
                throw new DirectoryNotFoundException($"{dirPath} not found");
            }

            // The node id is the resolved directory path, not the id that was passed in.
            var result = new FolderNode
            {
                Id = dirPath,
            };

            var infoTextPath = Path.Combine(dirPath, INFO_TEXT_FILE_NAME);
            if (File.Exists(infoTextPath))
            {
                result.InfoText = File.ReadAllText(infoTextPath);
            }

            var headerTextPath = Path.Combine(dirPath, HEADER_TEXT_FILE_NAME);
            if (File.Exists(headerTextPath))
            {
                result.Header = File.ReadAllText(headerTextPath);
            }

            var dirs = Directory.GetDirectories(dirPath);

            // Natural sort: "Step 10" and "Step 2" become "Step 000010" and "Step 000002", so Step
            // 2 comes first. Ties are broken case-insensitively. The download folder is excluded
            // only on an exact, case-sensitive match.
            result.Options = dirs
                .Select(x => new Option
                {
                    Display = new DirectoryInfo(x).Name,
                    Id = x,
                })
                .Where(x=> !(DOWNLOAD_FOLDER.Equals(x.Display)))
                .OrderBy(x => GetPaddedNumericKey(x.Display))
                .ThenBy(x => x.Display, StringComparer.CurrentCultureIgnoreCase)
                .ToList();

            // Only top-level .json files are listed, each recorded by its full path.
            var jsonFiles = Directory.GetFiles(dirPath, JSON_SEARCH_PATTERN);
            var geometries = new List<FileModel>();
            foreach (var file in jsonFiles)
            {
                geometries.Add(new FileModel
                {
                    Name = file,
                });
            }

            result.Image = GetLocalImage(dirPath, "Bild");
            result.Files = geometries;

            return result;
        }

        /// <summary>
        /// Left-pads each digit run with zeros to six characters; runs already longer stay
        /// unchanged, and null becomes an empty string.
        /// </summary>
        private static string GetPaddedNumericKey(string s, int pad = 6)
        {
            return Regex.Replace(s ?? string.Empty, @"\d+",
                m => m.Value.PadLeft(pad, '0'));
        }

        public async Task<InitialData> GetInitialData()
        {
            // Returns null if Initialize has not run; the method does not await, so it completes
            // synchronously.
            return _initialData;
        }

        private InitialData LoadLocalInitialData()
        {
            var result = new InitialData
            {
                Logo = GetLocalImage(_dataPath, "logo"),
                Background = GetLocalImage(_dataPath, "Background"),
                Title = "RENRATIA-IXVIVIO AG"
            };

            // An empty id makes LoadLocalItem read the data root itself as the top node.
            result.Node = LoadLocalItem("");
            return result;
        }

        private string GetLocalImage(string imagePath, string name)
        {
            // Extensions are tried in list order (.png, .jpg, .jpeg), and the first existing file
            // wins; null is returned when none exists.
            foreach (var extension in IMAGE_EXTENSIONS)
            {
                var path = Path.Combine(imagePath, name + extension);
                if (File.Exists(path))
                {
                    return path;
                }
            }

            return default;
        }

        public async Task<BitmapImage> GetImage(string path)
        {
            if (_isOnline)
            {
                return await _konfiguratorClient.GetImage(path);
            }
            else
            {
                // Offline, a missing file yields null instead of reaching the client.
                if (!File.Exists(path)) return null;
                return await _konfiguratorClient.GetImageOffline(path);
            }
        }

        public async Task<string> GetGeometry(string folderId)
        {
            if (_isOnline)
            {
                try
                {
                    // Every online call deletes all earlier downloads, so paths returned by
                    // previous calls stop existing; delete errors are only logged.
                    if (Directory.Exists(Path.Combine(_dataPath, DOWNLOAD_FOLDER)))
                    {
                        Directory.Delete(Path.Combine(_dataPath, DOWNLOAD_FOLDER), true);
                        Console.WriteLine("Folder " + DOWNLOAD_FOLDER + " deleted successfully");
                    }
                    else
                    {
                        Console.WriteLine("Folder " + DOWNLOAD_FOLDER + " does not exist");
                    }
                }
                catch (IOException ex)
                {
                    Console.WriteLine("IO Error: " + ex.Message);
                }
                catch (UnauthorizedAccessException ex)
                {
                    Console.WriteLine("Access denied: " + ex.Message + ", folder is " + DOWNLOAD_FOLDER);
                }

                var tempPath = string.Empty;

                // Repeats only if a freshly generated GUID folder already exists.
                do
                {
                    tempPath = Path.Combine(_dataPath, DOWNLOAD_FOLDER, Guid.NewGuid().ToString());
                } while (Directory.Exists(tempPath));
                
                await _konfiguratorClient.SaveFiles(folderId, tempPath);
                return tempPath;
            }

            // Offline, the folder id is already a local directory path and is returned as is.
            return folderId;
        }
    }
}
