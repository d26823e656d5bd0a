/*
 * Declares the contract for a project client: feature-flag lookup, folder and startup data, a
 * reachability check, online and local image loading, and bulk file download.
 */
using RENRATIA.Ixvivio.Client.Models;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace RENRATIA.Ixvivio.Client;

public interface IKonfiguratorClient
{
    Task<bool> IsCapabilityEnabled(string identifier);
    Task<FolderNode> GetEntry(string identifier);
    Task<InitialData> GetInitialData();
    Task<bool> IsOnline();
    Task<BitmapImage> GetImage(string path);
    Task<BitmapImage> GetImageOffline(string path);
    Task SaveFiles(string folderId, string path);
}
