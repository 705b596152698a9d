/*
 * Shows an intro screen and decides from the system language what to do next. With Japanese, it
 * signs in to Google Play Games services if needed, subscribes event handlers that do nothing, and
 * waits for a tap. Otherwise it hides itself and shows MainScreen at once. A tap while it is
 * active swaps it for MainScreen.
 */
using UnityEngine;

public class start : MonoBehaviour {

    public GameObject MainScreen;
    private bool isJapanese;

	/// <summary>
	/// Sets isJapanese from Application.systemLanguage; Start calls this before choosing a branch.
	/// </summary>
	void checkLanguage () {
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            isJapanese = true;
        }
        else
        {
            isJapanese = false;
        }
    }

    void Start () {
        checkLanguage();
        if (isJapanese)
        {
            // Sign-in is requested only when not already signed in; the handlers are subscribed
            // either way.
            if (!PlayGameServices.isSignedIn())
            {
                PlayGameServices.authenticate();
            }
            GPGManager.authenticationSucceededEvent += GPGManager_authenticationSucceededEvent;
            GPGManager.authenticationFailedEvent += GPGManager_authenticationFailedEvent;
            GPGManager.submitScoreFailedEvent += GPGManager_submitScoreFailedEvent;
            GPGManager.submitScoreSucceededEvent += GPGManager_submitScoreSucceededEvent;
            GPGManager.loadScoresSucceededEvent += GPGManager_loadScoresSucceededEvent;
            GPGManager.loadScoresFailedEvent += GPGManager_loadScoresFailedEvent;
        }
        else
        {
            this.gameObject.SetActive(false);
            MainScreen.SetActive(true);
        }
    }
	

	
	// Update is called once per frame
	void Update () {
        // Any tap while this object is active hides it and shows MainScreen.
        if (Input.GetMouseButtonDown(0))
        {
            this.gameObject.SetActive(false);
            MainScreen.SetActive(true);
        }
    }

    // The events are static, so they would otherwise keep this object alive after it is destroyed.
    void OnDestroy()
    {
        GPGManager.authenticationSucceededEvent -= GPGManager_authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent -= GPGManager_authenticationFailedEvent;
        GPGManager.submitScoreFailedEvent -= GPGManager_submitScoreFailedEvent;
        GPGManager.submitScoreSucceededEvent -= GPGManager_submitScoreSucceededEvent;
        GPGManager.loadScoresSucceededEvent -= GPGManager_loadScoresSucceededEvent;
        GPGManager.loadScoresFailedEvent -= GPGManager_loadScoresFailedEvent;
    }

    #region GPG Event listeners.
    /// <summary>
    /// These handlers are subscribed in Start, unsubscribed in OnDestroy, and take no action.
    /// </summary>
    void GPGManager_authenticationSucceededEvent(string str)
    {
       
    }
    void GPGManager_authenticationFailedEvent(string str)
    {
        
    }
    void GPGManager_submitScoreFailedEvent(string T1, string T2)
    {
    }

    void GPGManager_submitScoreSucceededEvent(string T1, System.Collections.Generic.Dictionary<string, object> T2)
    {
    }

    void GPGManager_loadScoresSucceededEvent(System.Collections.Generic.List<GPGScore> T1)
    {
        
    }
    void GPGManager_loadScoresFailedEvent(string T1, string T2)
    {
    
    }
    /// <summary>
    /// Not subscribed in Start or OnDestroy, and not called anywhere in this class.
    /// </summary>
    void GPGManager_reloadDataForKeySucceededEvent(string str)
    {
       
        
    }
	

    #endregion

}
