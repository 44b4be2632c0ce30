/*
 * Tells a mover whether one step would end over something on collisionMask. It casts a single ray
 * outward from the midpoint of the collider's side that faces the step. Both queries rebuild those
 * midpoints from the current bounds before casting, so results stay correct after the object
 * moves.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider2D))]
public class Controller2D : MonoBehaviour {
	
	const float skinWidth = 0.05f;
    public LayerMask collisionMask;

    public BoxCollider2D col;

	RaycastOrigins raycastOrigins;

	void Start() {
		UpdateRaycastOrigins ();
	}

	/// <summary>
	/// Horizontals the collisions.
	/// </summary>
	/// <returns><c>true</c>, if collisions was horizontaled, <c>false</c> otherwise.</returns>
	/// <param name="velocity">Velocity.</param>
	public bool HorizontalCollisions(Vector3 velocity) {
		UpdateRaycastOrigins();

        float directionX = Mathf.Sign(velocity.x);
		// The ray is the step minus skinWidth, so a velocity.x of 1 casts 0.95 from an origin
		// 0.025 past the right edge and reaches 0.975 beyond that edge.
		float rayLength = Mathf.Abs (velocity.x) - skinWidth;

		Vector2 rayOrigin = (directionX == -1) ? raycastOrigins.left : raycastOrigins.right;

		RaycastHit2D hit = Physics2D.Raycast (rayOrigin, Vector2.right * directionX, rayLength, collisionMask);
        if (hit){
            return true;
        }
        return false; 	
	}

	/// <summary>
	/// Verticalies the collisions.
	/// </summary>
	/// <returns><c>true</c>, if collisions was verticaled, <c>false</c> otherwise.</returns>
	/// <param name="velocity">Velocity.</param>
	public bool VerticalCollisions(Vector3 velocity) {
		UpdateRaycastOrigins();
		
		float directionY = Mathf.Sign (velocity.y);

        float rayLength = Mathf.Abs(velocity.y) - skinWidth;

        Vector2 rayOrigin = (directionY == -1) ? raycastOrigins.bottom : raycastOrigins.top;

		RaycastHit2D hit = Physics2D.Raycast (rayOrigin, Vector2.up * directionY, rayLength, collisionMask);
		if (hit){
            return true;
		}
        return false;
	}
	
	/// <summary>
	/// Projects the raycast origins.
	/// </summary>
	void UpdateRaycastOrigins() {
        Bounds bounds = col.bounds;
        Vector2 position = col.transform.position;
        // Expand grows the total size by skinWidth, which moves each side out by half of it.
        bounds.Expand (skinWidth);
		
		// Each midpoint takes its cross-axis coordinate from the transform rather than the bounds
		// centre, so an offset collider shifts where the rays start.
		raycastOrigins.bottom = new Vector2 (position.x, bounds.min.y);
		raycastOrigins.right = new Vector2 (bounds.max.x, position.y);
		raycastOrigins.left = new Vector2 (bounds.min.x, position.y);
		raycastOrigins.top = new Vector2 (position.x, bounds.max.y);
	}

	/// <summary>
	/// Raycast origins.
	/// </summary>
	struct RaycastOrigins {
		public Vector2 top, bottom, left, right;
	}
}
