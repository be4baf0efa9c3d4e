/*
 * Camera follower that each physics step eases a virtual height and yaw toward a point behind and
 * above the target, can pull that point in front of obstacles, then moves the real camera there,
 * optionally clamped to a sphere around the world origin. The virtual pose carries the smoothing
 * between steps, while the real rotation copies the target's forward direction.
 */
using UnityEngine;
[RequireComponent(typeof(Camera))]
[AddComponentMenu("Camera-Control/Smooth Follow Clamped Rotation")]

public class SmoothFollowClampedRotation : Script
{
    public Transform target;
    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightDamping = 0.1f;
    public float rotationDamping = 0.1f;

    /// <summary>
    /// Smoothed pose kept apart from the transform, so clamping and the fixed look direction never
    /// feed back into the damping.
    /// </summary>
    private Vector3 virtualPosition;
    private Quaternion virtualRotation;

    public LayerMask layerMask;
    public bool putCameraBehindWalls;
    public bool maintainHeightAgainstWalls;

    public bool clamp = true;
    public float cameraClampRadius = 20f;

    // Use this for initialization
    void Start() {
        virtualPosition = transform.position;
        virtualRotation = transform.rotation;
    }

    void FixedUpdate()
    {
        if (!target) return;

        float wantedRotationAngle, wantedHeight, currentRotationAngle, currentHeight;

        wantedRotationAngle = target.eulerAngles.y;
        wantedHeight = target.position.y + height;

        // Damping values are fractions per step: heightDamping 0.1 moving from 0 toward 5 reaches
        // 0.5 after one FixedUpdate.
        currentRotationAngle =
            Mathf.LerpAngle(virtualRotation.eulerAngles.y, wantedRotationAngle, rotationDamping);
        currentHeight =
            Mathf.Lerp(virtualPosition.y, wantedHeight, heightDamping);

        // Steps back distance along the smoothed yaw; with yaw 0 and distance 10 the point lies 10
        // units along -Z from the target.
        Vector3 wantedPosition = target.position - Quaternion.Euler(0, currentRotationAngle, 0) * Vector3.forward * distance;
        wantedPosition.y = currentHeight;

        if (! putCameraBehindWalls)
        {
            Debug.DrawLine(wantedPosition, target.position, Color.green);
            RaycastHit hit;
            // Casts from the target toward the camera point, up to distance; a hit on layerMask
            // moves the camera to the hit point so the wall does not block the view.
            bool isCollide = Physics.Raycast( target.position, wantedPosition - target.position, out hit, distance, layerMask );
            if (isCollide)
            {
                wantedPosition = hit.point;

                if(maintainHeightAgainstWalls)
                    wantedPosition.y = currentHeight;
            }
        }

        virtualPosition = wantedPosition;
        // This rotation, looking from the virtual position to the target, supplies the next step's
        // starting yaw.
        virtualRotation = Quaternion.LookRotation(target.position - virtualPosition);
        
        transform.position = clamp ? Clamp(virtualPosition, cameraClampRadius) : virtualPosition;
        // The camera faces along the target's forward direction, not at the target itself.
        transform.rotation = Quaternion.LookRotation(target.forward);
    }

    Vector3 Clamp(Vector3 v, float clamp)
    {
        // Compares squared lengths; a point beyond the radius is scaled onto the sphere, e.g.
        // (30,0,40) with radius 20 becomes (12,0,16).
        if (v.sqrMagnitude > clamp * clamp)
            return v.normalized * clamp;
        else
            return v;
    }
}
