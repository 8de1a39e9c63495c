/*
 * Keeps the most recently awoken instance in a static field, and turns the button or game-play
 * sound on by enabling its source.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioSource buttonAudio;
    public AudioSource gamePlayAudio;

    private void Awake()
    {
        instance = this;
    }
    public void ButtonSound()
    {
        buttonAudio.enabled = true;
    }
    public void GamePlaySound()
    {
        gamePlayAudio.enabled = true;
    }
}
