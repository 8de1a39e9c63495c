/*
 * Runs a day-based round. Awake reads a saved "day" counter to choose between the first-day intro
 * and a day display, Start puts the player at the spawn point, and Update waits for a splineMove's
 * end flag before handing control to the player. InBed and OutBed toggle a hide flag read through
 * AIController, swapping the player for a separate camera. LevelFail shows the failure panel,
 * advances the saved day and clears the player's key.
 */
using UnityEngine;
using SWS;

public class GameController : MonoBehaviour
{

    public GameObject Player;
    public GameObject Cam;
    public GameObject joyestick;
    public GameObject joyestick1;
    public GameObject SpawnPoint;
    public GameObject BedPoint;

    public GameObject inbedBtn;
    public GameObject outbedBtn;
    public GameObject GamePlayAudio;
    public GameObject gameFail;
    public GameObject objective;
    public GameObject startAudio;
    public GameObject days;

    private void Awake()
    {
        // The counter wraps at 5, so a saved value of 5 or more restarts at day 0 and shows the
        // intro again.
        if (PlayerPrefs.GetInt("day") >= 5)
        {
            PlayerPrefs.SetInt("day",0);
        }
        if (PlayerPrefs.GetInt("day") >= 1)
        {
            objective.SetActive(false);
            startAudio.GetComponent<AudioSource>().enabled = false;
            days.SetActive(true);
        }
        else
        {
            objective.SetActive(true);
            startAudio.GetComponent<AudioSource>().enabled = true;
            days.SetActive(false);
            
        }
    }
    void Start()
    {
        Player.transform.position = SpawnPoint.transform.position;
        Player.transform.rotation = SpawnPoint.transform.rotation;
    }
    private void Update()
    {
        // Clearing end inside the block makes it run once each time the flag is set.
        if (FindObjectOfType<splineMove>().end == true)
        {
            Player.SetActive(true);
            GamePlayAudio.SetActive(true);
            joyestick.SetActive(true);
            FindObjectOfType<splineMove>().end = false;
            FindObjectOfType<splineMove>().GetComponent<AudioSource>().enabled = false;
            FindObjectOfType<splineMove>().GetComponent<AudioListener>().enabled = false;
        }
        
        
    }
    public void InBed()
    {
        FindObjectOfType<AIController>().hide = true;
        SoundManager.instance.ButtonSound();
        outbedBtn.SetActive(true);
        inbedBtn.SetActive(false);
        // The player is deactivated and then moved, so it stays at the bed point until OutBed
        // reactivates it.
        Player.SetActive(false);
        Cam.SetActive(true);
        Player.transform.position = BedPoint.transform.position;
        Player.transform.rotation = BedPoint.transform.rotation;
        

    }
    public void OutBed()
    {
        FindObjectOfType<AIController>().hide = false;
        SoundManager.instance.ButtonSound();
        outbedBtn.SetActive(false);
        // Both buttons stay hidden after leaving the bed.
        inbedBtn.SetActive(false);
        Cam.SetActive(false);
        Player.SetActive(true);
        Player.transform.position = SpawnPoint.transform.position;
        Player.transform.rotation = SpawnPoint.transform.rotation;
    }

    public void LevelFail()
    {
        gameFail.SetActive(true);

        // From day 0, five failures bring the count to 5, so the next Awake resets it to 0.
        PlayerPrefs.SetInt("day", PlayerPrefs.GetInt("day") + 1);

       
        FindObjectOfType<PlayerControlls>().hasKey = false;

    }
   
}
