/*
 * Wraps the list of capabilities returned for a project.
 */
namespace RENRATIA.Ixvivio.Client.Models
{
    using System.Collections.Generic;
    
    public class CapabilitiesResponse
    {
        public List<CapabilityModel> Capabilities { get; set; }
    }
}
