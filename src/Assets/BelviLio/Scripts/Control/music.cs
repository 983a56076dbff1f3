/*
 * Ducks the music: MusicWait drops the volume to 0.1 and starts a countdown, and Update restores
 * full volume when 0.5 s or less remains, so a 3 s wait ducks for 2.5 s.
 */
using UnityEngine;

public class music : MonoBehaviour
{
    public AudioSource audioSource;
    private float waitVolume;
    // Use this for initialization
    void Start()
    {
        waitVolume = -1;
    }

    // Update is called once per frame
    void Update()
    {
        if (waitVolume > 0)
        {
            waitVolume = waitVolume - Time.deltaTime;
        }

        if (waitVolume > -1 && waitVolume <= 0.5f)
        {
            audioSource.volume = 1;
            waitVolume = -1;
        }
    }

    public void MusicWait(float wait)
    {
        waitVolume = wait;
        audioSource.volume = 0.1f;
    }
}
