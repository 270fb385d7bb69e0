/*
 * An empty Awake hook; attaching this component changes nothing at start-up.
 */
using UnityEngine;

public class QualityPicker : MonoBehaviour {

    void Awake() {
    }

}
