/*
 * Empty base class of DummyUnityEntity.
 */
namespace EvroLio.AssetBundleSystem
{
	public class UnityEntity
	{
	}
}
