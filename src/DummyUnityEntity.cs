/// <summary>
/// Derives from UnityEntity and adds no fields or methods, so it behaves exactly like the base
/// class.
/// </summary>
public class DummyUnityEntity : EvroLio.AssetBundleSystem.UnityEntity
{
    // Nothing here - this class is only present to prevent
    // "The type or namespace name 'UnityEntity' could not be found."
    // error when compiling.
}
