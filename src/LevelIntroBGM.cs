/*
 * Plays background music and queued sound effects through this object's AudioSource, and applies
 * volume settings. Start begins the music; if an object tagged savedata exists, Start keeps it
 * across loads and takes its stored volumes. Other code sets ffOn, ffOff or selectSo, and the next
 * Update plays that clip once at sfxVol and clears the flag. UpdateSFXSoundDiff sets every
 * AudioSource in the scene to sfxVol times a factor, then sets this source's music volume; each
 * method writes its base volume back to the save data.
 */
using UnityEngine;

public class LevelIntroBGM : MonoBehaviour
{
    public AudioClip bgmSound;
    public AudioClip forceFieldOffSound;
    public AudioClip forceFieldOnSound;
    public AudioClip selectSound;
    private AudioSource sound;
    public float bgmVol;
    public float sfxVol;
    public bool ffOn;
    public bool ffOff;
    public bool selectSo;
    public Vector3 playSoundFromPos;
    private float _storedVol;
    private float bgmVolDiff;
    private float sfxVolDiff;

    public bool updateAllSounds;

    AudioSource[] allAudioSources;

    private SaveData _sd;

    void Awake()
    {
        sound = GetComponent<AudioSource>();
    }
    void Start()
    {
        sound.clip = bgmSound;
        sound.Play();
        ffOn = false;
        ffOff = false;
        selectSo = false;

        GameObject tempSD = GameObject.FindGameObjectWithTag("savedata");

        if (!_sd && tempSD)
        {
            _sd = tempSD.GetComponent<SaveData>();
            DontDestroyOnLoad(_sd.gameObject);
            bgmVol = _sd.bgmVol;
            sfxVol = _sd.sfxVol;
        }

        sound.volume = bgmVol;


    }

    public void PlaySelectionSound()
    {
        // Only raises the flag; the sound plays on the next Update.
        selectSo = true;
    }
    void Update()
    {
        if (selectSo)
        {
            sound.PlayOneShot(selectSound, sfxVol);
            selectSo = false;
        }
        if (ffOn)
        {
            sound.PlayOneShot(forceFieldOnSound, sfxVol);
            ffOn = false;
        }
        if (ffOff)
        {
            sound.PlayOneShot(forceFieldOffSound, sfxVol);
            ffOff = false;
        }

    }

    public void AdjustVolume(float volValue)
    {
        sound.volume = volValue;
    }

    public void UpdateBGMSoundDiff(float volValue = 0.0f)
    {
        // A factor of zero or less means no scaling. Example: bgmVol 0.8 with factor 0.5 gives
        // 0.4.
        if (volValue > 0.0f)
        {
            sound.volume = bgmVol * volValue;
        }
        else
        {
            sound.volume = bgmVol;
        }

        if (_sd)
        {
            _sd.bgmVol = bgmVol;
        }
    }

    public void UpdateSFXSoundDiff(float volValue = 0.0f)
    {
        allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        bool log = true;
        foreach (AudioSource audioS in allAudioSources)
        {
            if (volValue > 0.0f)
            {
                audioS.volume = sfxVol * volValue;
            }
            else
            {
                audioS.volume = sfxVol;
            }

            if(log)
            {
                print(audioS.volume);
                log = false;
            }
        }
        if (_sd)
        {
            _sd.sfxVol = sfxVol;
        }

        // The loop above also set this object's own source to the effects volume, so this call
        // must come last to restore the music volume.
        UpdateBGMSoundDiff(volValue);
    }

}
