/*
 * Async access to configuration nodes, initial data, images and geometry downloads, with
 * Initialize choosing the source.
 */
using RENRATIA.Ixvivio.Client.Models;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;


namespace RENRATIA.Ixvivio.Data
{
    public interface IDataClient
    {
        Task<FolderNode> GetNode(string parentId);

        Task<InitialData> GetInitialData();

        Task<BitmapImage> GetImage(string data);
        Task Initialize();
        Task<string> GetGeometry(string folderId);
    }
}
