using UnityEngine;

public class ParticleShake : MonoBehaviour {

	/* Randomizes direction of shake? */
	[Tooltip("Random direction?")]
	public bool randomize = false;

	/* Timer for moveing back and forth */
	private float timer;

	/* How fast the trail will shake */
	[Tooltip("Time between shakes")]
	public float tolerance = .1f;

	/* Amount of distance moved from center */
	[Tooltip("Distance moved")]
	public float distance = .1f;

	/* What direction we're moving in */
	[Tooltip("Direction of where trail goes")]
	public Vector3 direction = Vector3.up;

	private bool shaken = true;

	// Use this for initialization
	void Start () {
		// A zero direction stays zero, so the object does not move.
		direction.Normalize();
	}
	
	// Update is called once per frame
	void Update () {
		shake();
	}

	void shake () {
		timer += Time.deltaTime;

		if (timer > tolerance) {
			// move forward
			if (shaken) {
				// Alternates between plus and minus half the distance, so 0.1 gives a full swing
				// of 0.1, from -0.05 to 0.05.
				gameObject.transform.localPosition = direction * distance / 2;
				// The timer resets to zero rather than subtracting tolerance, so the leftover time
				// is lost.
				timer = 0;
				shaken = false;

				if (randomize) {
					// Each component lies between -1 and 0; a zero vector stays zero after
					// Normalize.
					direction = new Vector3(Random.Range(0, -1.0f), Random.Range(0, -1.0f), Random.Range(0, -1.0f));
					direction.Normalize();
				}
				// move backward
			} else  {
				gameObject.transform.localPosition = -direction * distance / 2;
				timer = 0;
				shaken = true;
			}
		}
	}
}
