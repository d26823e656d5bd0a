/*
 * One feature flag; the client keys it by Identifier and reads Enabled.
 */
namespace RENRATIA.Ixvivio.Client.Models
{
    public class CapabilityModel
    {
        public int Id { get; set; }

        public string Identifier { get; set; }

        public string Description { get; set; }

        public bool Enabled { get; set; }
    }
}
