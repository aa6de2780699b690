/*
 * Declares an empty MonoBehaviour that adds no behaviour.
 */
using UnityEngine;

public class UIControlLabel : MonoBehaviour {

}
