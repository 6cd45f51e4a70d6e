/// <summary>
/// Order data for U8SDKInterface.Pay (U8SDK plug-in layout). No caller fills a field.
/// </summary>
public class U8PayParams
{
}
