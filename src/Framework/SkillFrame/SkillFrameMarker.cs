/*
 * Marks the Framework.SkillFrame namespace, which BoxMapCell, CureInfo, MapCell and River import
 * while using nothing from it; C# needs a type in a namespace for its using to compile.
 */
namespace Framework.SkillFrame
{
	internal static class SkillFrameMarker
	{
	}
}
