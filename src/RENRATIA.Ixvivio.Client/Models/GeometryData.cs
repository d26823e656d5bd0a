/*
 * Declares GeometryData, an empty model class with no members.
 */
namespace RENRATIA.Ixvivio.Client.Models;

public class GeometryData
{

}
