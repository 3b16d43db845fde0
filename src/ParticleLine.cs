/*
 * Moves a particle emitter in a straight line from startPosition to endPosition, which the spawner
 * sets. The emitter is destroyed when one of its particles collides or after twice its travel
 * time.
 */
using System.Collections.Generic;
using UnityEngine;


public class ParticleLine : MonoBehaviour
{
    public Vector3 startPosition;
    public Vector3 endPosition;
    public float startLifetime;
    public float lifetime;
    ParticleSystem pSystem;
    public List<ParticleCollisionEvent> collisionEvents;

    public void Start()
    {
        lifetime = 0;
        pSystem = GetComponent<ParticleSystem>();
        collisionEvents = new List<ParticleCollisionEvent>();
    }

    private void LateUpdate()
    {
        lifetime += Time.deltaTime;
        // With startLifetime 0.5, after 0.25 s lerp is 0.5 and the emitter sits halfway.
        // Vector3.Lerp clamps above 1, so it waits at the end until 1 s has passed.
        float lerp = lifetime / startLifetime;
        transform.position = GetLinePosition(lerp);
        if (lifetime > 2 * startLifetime)
        {
            Destroy(gameObject);
        }
    }

    void OnParticleCollision(GameObject other)
    {
        // This fills collisionEvents, but the object is destroyed right after, so the first
        // particle collision ends the line.
        pSystem.GetCollisionEvents(other, collisionEvents);
        Destroy(gameObject);
    }

    Vector3 GetLinePosition(float lerp)
    {
        return Vector3.Lerp(startPosition, endPosition, lerp);
    }
}
