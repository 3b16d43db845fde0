using UnityEngine;

/// <summary>
/// Particle system tagged with an ID; setting playParticles starts it once if it is not already
/// playing.
/// </summary>
public class psGravID : MonoBehaviour
{
    public int myID;
    public bool playParticles;
    private ParticleSystem _ps;

    // Start is called before the first frame update
    void Start()
    {
        _ps = GetComponent<ParticleSystem>();
        playParticles = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(playParticles && !_ps.isPlaying)
        {
            _ps.Play();
            // Clearing the flag makes each request play a single burst.
            playParticles = false;
        }
    }
}
