/// <summary>
/// Where the art comes from: false means it is loaded from Resources (as here), true from packed
/// asset bundles.
/// </summary>
public static class AssetBundleConfig
{
    public static bool isPack = false;
}
