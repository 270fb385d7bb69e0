/*
 * Holds the vibration flag, original screen size and resolution ratio, loading them from
 * CryptoPlayerPrefs on first Awake and writing them back in SaveSettings.
 */
using UnityEngine;
using ZKWCryptoPlayerPrefs;

public class GameSettings : MonoBehaviour {

    // global game settings controller
    public bool vibration;

    public int originalWidth;
    public int originalHeight;
    public float resolutionRatio;

    public static GameSettings instance;

	// Use this for initialization
	void Awake ()
    {
		if(instance)
        {
			DestroyImmediate(gameObject); 
		} 
		else
        {
			DontDestroyOnLoad(gameObject);     
			instance = this;      
			Init();         
		}
	}
	
    void Start()
    {
    }
    
	void Init()
    {
        // Vibration is stored as 1 or 0 and defaults to on; unsaved sizes default to the current
        // screen, and the ratio defaults to 1.
        vibration = CryptoPlayerPrefs.GetInt("Vibration", 1) == 1 ? true : false;

        originalWidth = CryptoPlayerPrefs.GetInt("originalWidth", Screen.width);
        originalHeight = CryptoPlayerPrefs.GetInt("originalHeight", Screen.height);
        resolutionRatio = CryptoPlayerPrefs.GetFloat("resolutionRatio", 1);
	}

    public void SaveSettings()
    {
        CryptoPlayerPrefs.SetInt("Vibration", vibration ? 1 : 0);
        CryptoPlayerPrefs.SetInt("originalWidth", originalWidth);
        CryptoPlayerPrefs.SetInt("originalHeight", originalHeight);
        CryptoPlayerPrefs.SetFloat("resolutionRatio", resolutionRatio);
        // Changes to the public fields persist only when this method runs.
        CryptoPlayerPrefs.Save();
    }
}
