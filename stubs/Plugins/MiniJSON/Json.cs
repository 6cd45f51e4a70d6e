// Plug-in stand-in: MiniJSON's Json.Serialize (the one member the scripts call). Its output is read
// back by the project's FCJson, so it hands on to FCJson's encoder.
namespace MiniJSON
{
	public static class Json
	{
		public static string Serialize(object obj)
		{
			return EvroLio.Utils.FCJson.jsonEncode(obj);
		}
	}
}
