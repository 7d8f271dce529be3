/*
 * Opens the Android share sheet with a plain-text subject and message, then raises OnShared once
 * the sharing flow is judged finished. ShareText starts the ShareTextInAndroid coroutine unless
 * one is already running, which isProcessing tracks. On a device the coroutine launches a chooser
 * and uses the focus flag kept by OnApplicationFocus to tell when the player comes back. In the
 * editor it fakes the share with a two-second wait. OnShared handlers run at that point, so they
 * must be attached before the coroutine finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AndroidSocialShare : MonoBehaviour
{
    public delegate void CustomEvent();
    /// <summary>
    /// Single live instance; Awake destroys the GameObject of any later copy.
    /// </summary>
    public static AndroidSocialShare instance;

    public CustomEvent OnShared;

    bool isFocus = false;
    /// <summary>
    /// True from the start of ShareTextInAndroid until just before OnShared fires; ShareText
    /// refuses new shares while it is set.
    /// </summary>
    bool isProcessing = false;


    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start() {

    }

    void OnApplicationFocus(bool focus)
    {
        // Records focus so the coroutine can see the chooser take focus away and give it back.
        isFocus = focus;
    }

    /// <summary>
    /// Returns false and does nothing while a share is in progress; true only means the coroutine
    /// was started, not that anything was shared.
    /// </summary>
    public bool ShareText(string subject, string message)
    {

        if (!isProcessing)
        {
            StartCoroutine(ShareTextInAndroid(subject, message, ""));
            return true;
        }
        else
        {
            return false;
        }
    }


    public IEnumerator ShareTextInAndroid(string shareSubject, string shareMessage, string url = "")
    {
        isProcessing = true;
        // AndroidJavaClass calls only work on the device, so the editor takes the simulated branch
        // instead.
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), shareSubject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage);

            var unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            // createChooser wraps the send intent so the system shows its app picker, titled with
            // the given text, rather than going straight to one app.
            AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share this link");
            currentActivity.Call("startActivity", jChooser);
        }
        else
        {

            Debug.Log("No sharing in Editor. Will simulate share in 2 secs.");
            yield return new WaitForSeconds(2f);
            isProcessing = false;
            if (OnShared != null)
                OnShared();
            yield break;

        }

        // Waits for the chooser to take focus and then for focus to return, so OnShared fires
        // whether or not the player picked a target.
        yield return new WaitUntil(() => !isFocus);
        yield return new WaitUntil(() => isFocus);

        // Cleared before invoking OnShared so a handler can start another share.
        isProcessing = false;
        Debug.Log("Finished waiting for focus. will execute OnShared normally.");
        if (OnShared != null)
            OnShared();
    }
}
