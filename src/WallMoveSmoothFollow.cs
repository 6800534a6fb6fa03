/*
 * Each frame after updates, moves and rotates this object smoothly toward target. Its position is
 * pulled back along the line from targetOrigin whenever a sphere cast against layerMask hits
 * something first, so the object stops short of obstacles. colHit exposes the collider that caused
 * the latest pullback, or null.
 */
using UnityEngine;

public class WallMoveSmoothFollow : MonoBehaviour
{
	public Transform target;		// Target object to follow.
	public Transform targetOrigin;	// TargetBoneEnd.
	
	public float positionLerpSpeed = 18.0f; 
	public float rotationLerpSpeed = 18.0f; 

	public LayerMask layerMask;
	public float spherecastRadius;

	private Vector3 prevPos;
	public Collider colHit;

	void LateUpdate()
	{
		Vector3 targetPos = target.position;

		// spherecast from the origin to the target
		Vector3 dirToTar = target.position - targetOrigin.position;
		float tarDist = dirToTar.magnitude;

		RaycastHit hit;
		if( Physics.SphereCast( targetOrigin.position, spherecastRadius, dirToTar, out hit, tarDist, layerMask, QueryTriggerInteraction.Ignore )
			&& hit.distance < tarDist )
		{
			colHit = hit.collider;
			// For example, if the target is 5 units away and the sphere hits at 3, the goal
			// becomes 3 units from the origin along that line.
			targetPos = targetOrigin.position + (dirToTar.normalized * hit.distance);
		}
		else
		{
			colHit = null;
		}

		// With deltaTime 1/60 and speed 18, the object covers about 0.3 of the remaining gap each
		// frame.
		transform.position = Vector3.Lerp( transform.position, targetPos, Time.deltaTime * positionLerpSpeed );
		transform.rotation = Quaternion.Lerp (transform.rotation, target.rotation, Time.deltaTime * rotationLerpSpeed  );
	}
}
