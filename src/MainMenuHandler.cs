/*
 * Handles main-menu buttons: it plays game sound at start and hides the black overlay one second
 * later, while the other handlers show the loading object, open store pages or call the ad-removal
 * purchase, with a button sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
public class MainMenuHandler : MonoBehaviour
{
    public GameObject Loading, BlackImg;

    void Start()
    {
        SoundManager.instance.GamePlaySound();
        Invoke("HideBlackImg", 1f);
    }

   
    void Update()
    {
        
    }
    public void PlayButtonClick()
    {
        Loading.SetActive(true);
    }
   public void HideBlackImg()
    {
        BlackImg.SetActive(false);
    }
    public void RateUs()
    {
        SoundManager.instance.ButtonSound();
        // The market scheme opens the store page for this app's own identifier.
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
    public void MoreGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
        SoundManager.instance.ButtonSound();
    }
    public void RemoveAds()
    {
        Data.RemoveAdsPurchased();
        SoundManager.instance.ButtonSound();
    }
}
