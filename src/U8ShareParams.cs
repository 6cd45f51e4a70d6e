/// <summary>
/// Share data for U8SDKInterface.Share (U8SDK plug-in layout). No caller fills a field.
/// </summary>
public class U8ShareParams
{
}
