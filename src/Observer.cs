/*
 * Abstract MonoBehaviour base whose subclasses implement Notify to react when it is called.
 */
using UnityEngine;

public abstract class Observer : MonoBehaviour {
    public abstract void Notify();
}
