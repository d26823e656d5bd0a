/*
 * One selectable entry in a folder node, with explicit JSON names; Display drives the client's
 * natural sort.
 */
namespace RENRATIA.Ixvivio.Client.Models;
using System.Text.Json.Serialization;

public class Option
{
    [JsonPropertyName("display")]
    public string Display { get; set; }

    [JsonPropertyName("id")]
    public object Id { get; set; }

    [JsonPropertyName("is_file")]
    public bool IsFile { get; set; }
}
