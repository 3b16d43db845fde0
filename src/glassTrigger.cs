/*
 * Plays a glass sound the first time an object tagged GravBox or Player enters this trigger. Later
 * entries are ignored because _doOnce is never set back.
 */
using UnityEngine;

public class glassTrigger : MonoBehaviour
{
    private AudioSource _audioSource;
    public AudioClip glassSound;

    private bool _doOnce;

    // Start is called before the first frame update
    void Start()
    {
        _audioSource = GetComponent<AudioSource>();
        _doOnce = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (_doOnce)
        {
            if (other.CompareTag("GravBox") || other.CompareTag("Player"))
            {
                _doOnce = false;
                _audioSource.PlayOneShot(glassSound,1.0f);
            }
        }
    }
}
