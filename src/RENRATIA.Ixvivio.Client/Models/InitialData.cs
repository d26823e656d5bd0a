/*
 * Startup data for a project: logo, title read from the JSON name field, background, enabled flag
 * and root folder node.
 */
namespace RENRATIA.Ixvivio.Client.Models;
using System.Text.Json.Serialization;

public class InitialData
{
    public string Logo { get; set; }

    [JsonPropertyName("name")]
    public string Title { get; set; }

    public string Background { get; set; } = string.Empty;

    [JsonPropertyName("is_enabled")]
    public bool IsEnabled { get; set; } = false;

    public FolderNode Node { get; set; } = null;
}
