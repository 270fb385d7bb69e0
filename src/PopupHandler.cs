/*
 * Shows queued notification banners one at a time at the top centre of the screen. QueueNewPopup
 * appends to a list and StartShowingPopups switches playback on. While playback is on, FixedUpdate
 * advances a shared timer, and OnGUI draws the head of the list and moves it through slide-in,
 * hold, slide-out and removal based on that timer. The banner's vertical position lives in
 * currentPopupYpos, where -popupHeight means fully above the screen and 0 means fully shown.
 * Playback stops by itself when the list empties, so later banners need another StartShowingPopups
 * call.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupHandler : MonoBehaviour {
    private const int popupWidth = 475;
    private const int popupHeight = 70;
    private const int imageSize = 64;
    public Texture2D textureBackground;

    float timeCounter = 0f;
    /// <summary>
    /// Starts at -popupHeight so nothing is visible until a banner slides in.
    /// </summary>
    float currentPopupYpos = -popupHeight;

    /// <summary>
    /// OnGUI draws nothing until Start has built the list, the areas and the style.
    /// </summary>
    bool setupFinished = false;
    bool showAllQueued = false;
    bool stopAfterCurrentPopup = false;

    Rect popupBackgroundArea;
    Rect textureArea;
    GUIStyle popupBackgroundStyle = new GUIStyle();
    List<Popup> popupQueue;

    //--------------------
    // PUBLIC
    //-------------------

    public void QueueNewPopup(Popup popup) {
        // popupQueue is only created in Start, so this must not be called before Start has run.
        popupQueue.Add(popup);
    }
    public void StartShowingPopups() {
        showAllQueued = true;
        // Resetting the timer while a banner is on screen restarts that banner from the start of
        // its slide-in.
        timeCounter = 0f;
        stopAfterCurrentPopup = false;
    }
	public void ClearAll() {
		showAllQueued = false;
		timeCounter = 0f;
		// A new list is assigned, so every queued banner is dropped, including the one on screen.
		popupQueue = new List<Popup>();
		currentPopupYpos = -popupHeight;
		stopAfterCurrentPopup = false;		
	}
	public void StopAfterCurrentPopup() {
		stopAfterCurrentPopup = true;
	}
    //--------------------
    // PRIVATE
    //-------------------

    void Start() {
        popupQueue = new List<Popup>();

        popupBackgroundArea = new Rect((Screen.width - popupWidth) / 2f, currentPopupYpos, popupWidth, popupHeight);
        textureArea = new Rect(popupBackgroundArea.x + 3, popupBackgroundArea.y + 3, imageSize, imageSize);

        SetupStyles();
        setupFinished = true;
    }
    void FixedUpdate() {
        if (!showAllQueued) {
            return;
        }
        // The timer advances in fixed steps, so banner timing follows game time; with
        // Time.timeScale at 0 FixedUpdate is not called and the banner freezes.
        timeCounter += Time.fixedDeltaTime;
    }

    void OnGUI() {
        GUI.depth = 0;

        if (!showAllQueued || !setupFinished) {
            return;
        }

        // An empty queue ends playback, so popups queued afterwards wait for another
        // StartShowingPopups call.
        if (popupQueue.Count == 0) {
            showAllQueued = false;
            return;
        }

        Popup currentPopup = popupQueue[0];
        float transitionTime = currentPopup.transitionTime;
        float popupDuration = currentPopup.duration;

        //set positioning for this frame in case screen width changed
        popupBackgroundArea = new Rect((Screen.width - popupWidth) / 2f, currentPopupYpos, popupWidth, popupHeight);
        textureArea = new Rect(popupBackgroundArea.x + 3, popupBackgroundArea.y + 3, imageSize, imageSize);

        //draw popup
        GUI.Label(popupBackgroundArea, currentPopup.text, popupBackgroundStyle);
        GUI.DrawTexture(textureArea, currentPopup.texture);

        //play sound if first frame of popup
        if (currentPopup.firstFrame) {
            // Zeroing the shared timer here starts the head banner's timeline from its first drawn
            // frame, whatever time passed before.
            timeCounter = 0f;
            currentPopup.firstFrame = false;

            if (currentPopup.sound != null) {
                currentPopup.sound.Play();
            }
        }

        //popup transition in
        if (timeCounter < transitionTime) {
            // Example with transitionTime 0.5 at timeCounter 0.25: 1 - 0.5 = 0.5, so y = -35 and
            // half of the 70-pixel banner shows; the clamps keep y between -70 and 0.
            float heightPercentage = 1f - (timeCounter / transitionTime);
            if (heightPercentage < 0f) {
                heightPercentage = 0f;
            }
            if (heightPercentage > 1f) {
                heightPercentage = 1f;
            }

            currentPopupYpos = -popupHeight * heightPercentage;
            return;
        }

        //popup show for X seconds
        if (timeCounter < transitionTime + popupDuration) {
            return;
        }

        //popup transition out
        if (timeCounter < transitionTime + popupDuration + transitionTime) {
            // Example with transitionTime 0.5 and duration 3 at timeCounter 3.75: (3.75 - 3.5) /
            // 0.5 = 0.5, so y = -35; from timeCounter 4 the banner is removed.
            float heightPercentage =
                (timeCounter - (transitionTime + popupDuration)) / transitionTime;
            if (heightPercentage < 0f) {
                heightPercentage = 0f;
            }
            if (heightPercentage > 1f) {
                heightPercentage = 1f;
            }

            currentPopupYpos = -popupHeight * heightPercentage;
            return;
        }
        //end of popup
        else {
            // The next banner becomes the head, and because its firstFrame is still true it resets
            // the timer and plays its sound on the next frame.
            popupQueue.RemoveAt(0); //remove popup from queue
            timeCounter = 0f;
            currentPopupYpos = -popupHeight;
            // A StopAfterCurrentPopup request only takes effect here, after the banner has fully
            // left; the remaining banners stay queued.
            if (stopAfterCurrentPopup) {
                showAllQueued = false;
                stopAfterCurrentPopup = false;
            }
            return;
        }

    }

    void SetupStyles() {
        popupBackgroundStyle.normal.textColor = Color.black;
        popupBackgroundStyle.wordWrap = true;
        popupBackgroundStyle.padding.right = 75;

        popupBackgroundStyle.normal.background = textureBackground;
        // Overflow draws the background texture beyond the label rectangle by these pixel amounts
        // on each side.
        popupBackgroundStyle.overflow.right = 18;
        popupBackgroundStyle.overflow.left = 18;
        popupBackgroundStyle.overflow.top = 221;
        popupBackgroundStyle.overflow.bottom = 221;

        popupBackgroundStyle.fontSize = 25;
        // Shifts the text right by popupHeight pixels so it starts past the 64-pixel icon drawn at
        // the left edge.
        popupBackgroundStyle.contentOffset = new Vector2(popupHeight, 0f);
        popupBackgroundStyle.alignment = TextAnchor.MiddleLeft;
    }
}
/// <summary>
/// Holds the data for one banner; PopupHandler clears firstFrame when the banner is first drawn, so
/// an instance plays its sound only once, and with the defaults a banner is on screen for 0.5 + 3 +
/// 0.5 = 4 seconds.
/// </summary>
public class Popup {

    public Texture texture;
    public AudioSource sound;
    public bool firstFrame = true;
    public float duration = 3f;
    public float transitionTime = 0.5f;
    public string text = string.Empty;

    //--------------------
    // CONSTRUCTOR
    //-------------------

    public Popup(string title, Texture texture) {
        this.texture = texture;
        this.sound = null;
        this.text = title;
    }
    public Popup(string title, Texture texture, AudioSource sound) {
        this.texture = texture;
        this.sound = sound;
        this.text = title;
    }
}
