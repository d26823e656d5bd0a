/*
 * A file reference with an untyped Id and a Name.
 */
namespace RENRATIA.Ixvivio.Client.Models
{
    public class FileModel
    {
        public object Id { get; set; }

        public string Name { get; set; }
    }
}
