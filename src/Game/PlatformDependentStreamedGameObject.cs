/*
 * The GameObject form of the platform-selected streamed-object lookup.
 */
using UnityEngine;
using System;

namespace Game
{
    [Serializable]
    public class PlatformDependentStreamedGameObject : PlatformDependentStreamedObject<GameObject>
    {
    }
}
