/*
 * The Texture2D form of the platform-selected streamed-object lookup.
 */
using UnityEngine;
using System;

namespace Game
{
    [Serializable]
    public class PlatformDependentStreamedTexture : PlatformDependentStreamedObject<Texture2D>
    {
    }
}
