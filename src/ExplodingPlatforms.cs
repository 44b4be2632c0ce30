using UnityEngine;

public class ExplodingPlatforms : MonoBehaviour {
	
	/// <summary>
	/// Reference of the transform of the player that has entered the trigger
	/// </summary>
	Transform player;
	
	/// <summary>
	/// Particle system that is played when the object explodes
	/// </summary>
	public ParticleSystem explosion;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
	}

    /// <summary>
    /// Raises the trigger enter2 d event.
    /// </summary>
    /// <param name='other'>
    /// Other.
    /// </param>
    void OnTriggerEnter2D( Collider2D other )
	{
        // Only the most recent collider tagged PlayerCollider is kept, and exit clears it, so a
        // platform only kills a player who is inside it when it fires.
        if ( other.tag == "PlayerCollider" ) {
            player = other.transform;
        }
    }
	
	/// <summary>
    /// Raises the trigger exit2 d event.
    /// </summary>
    /// <param name='other'>
    /// Other.
    /// </param>
    void OnTriggerExit2D(Collider2D other)
	{
        if (other.tag == "PlayerCollider") {
            player = null;
        }
    }

    /// <summary>
    /// The effect always plays, but the player dies only if a player collider is inside this
    /// trigger right now. Die is looked up on a parent of that collider.
    /// </summary>
    public void Explode()
	{
        explosion.Play();
        if ( player ) {
            player.GetComponentInParent<Player>().Die();
        }
    }
}
