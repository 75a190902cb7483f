using UnityEngine;

/// <summary>
/// Holds the scene's UI parts for the other scripts, and the gameplay music.
/// </summary>
public class UIScript : MonoBehaviour
{
    public static UIScript ScriptObject;

    public GameplayUIScript GameplayUI;
    public PromptUIScript PromptUI;
    public ShopScript ShopUI;
    public GameObject MenuButtonsUI;

    void Awake()
    {
        ScriptObject = this;
    }

    // The gameplay music is GameplayUIScript's own AudioSource; each area brings its own.
    public void SetBackgroundMusic(BackgroundScript background)
    {
        AudioSource music = GameplayUI.GetComponent<AudioSource>();
        music.clip = background.Music;
        music.volume = background.Volume;
    }
}
