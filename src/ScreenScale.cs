/*
 * Computes one uniform scale factor that fits a 960 by 640 design into the screen, plus its
 * inverse and the screen size in design units. The values are published on a shared instance that
 * Awake keeps across scene loads.
 */
using UnityEngine;

public class ScreenScale : MonoBehaviour {
    public float originalWidth = 960f;
    public float originalHeight = 640f;
    public Vector3 scaleVector;
    public Vector3 unscaleVector;

    public float width;
    public float height;
    public float deltaX;
    public float deltaY;

    public Vector3 position;

    public static ScreenScale instance;

    void Awake() {
        if (instance) {
            DestroyImmediate(gameObject);
        }
        else {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        UpdateScreenValues();
    }

    public void UpdateScreenValues() {
        // Wraps the current screen size so that the overload below does all the work.
        Resolution resolution = new Resolution();
        resolution.width = Screen.width;
        resolution.height = Screen.height;

        UpdateScreenValues(resolution);
    }

    public void UpdateScreenValues(Resolution s) {
        // Example for a 1920 by 1080 screen: x = 2 and y = 1.6875, and the smaller ratio is copied
        // to both axes so the design fits without stretching.
        scaleVector.x = s.width / originalWidth;
        scaleVector.y = s.height / originalHeight;
        scaleVector.z = 1f;

        if (scaleVector.x <= scaleVector.y) {
            scaleVector.y = scaleVector.x;
        }
        else if (scaleVector.x > scaleVector.y) {
            scaleVector.x = scaleVector.y;
        }

        // The inverse turns screen pixels back into design units, about 0.593 in that example.
        unscaleVector.x = 1 / scaleVector.x;
        unscaleVector.y = 1 / scaleVector.y;
        unscaleVector.z = 1f;

        // These use the live Screen size rather than s; for 1920 by 1080 they give about 1138 by
        // 640.
        width = Screen.width * unscaleVector.x;
        height = Screen.height * unscaleVector.y;

        if (scaleVector.x <= scaleVector.y) {
            position.x = 0f;
            position.y = 0f;
        }
        else if (scaleVector.x > scaleVector.y) {
            deltaX = Screen.width - width;
            deltaX = deltaX * scaleVector.x;
            if (deltaX < 0f) {
                deltaX = 0f;
            }
            position.x = deltaX;
            position.y = 0f;
        }
    }
}
