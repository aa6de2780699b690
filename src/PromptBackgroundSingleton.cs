/*
 * Manager singleton exposing the serialized prompt background GameObject through a read-only
 * property.
 */
using UnityEngine;
using GameFramework;
public class PromptBackgroundSingleton : ManagerSingleton<PromptBackgroundSingleton>
{
    [SerializeField] private GameObject     _promptBackground;
    public GameObject                       PromptBackground { get { return _promptBackground; } }

}
