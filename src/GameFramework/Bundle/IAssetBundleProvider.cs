/*
 * Exposes a Unity AssetBundle to code that needs only the bundle, not how it was obtained.
 */
using UnityEngine;

namespace GameFramework.Bundle
{
    public interface IAssetBundleProvider
    {
        AssetBundle AssetBundle { get; }
    }
}
