/*
 * Orbits this transform around the player at a fixed distance, steered by mouse yaw and pitch once
 * the cursor is locked. Each LateUpdate accumulates the angles, clamps pitch, and UpdateCamera
 * builds the rotation from a base rotation plus those angles, then casts from the player toward
 * the ideal point. A hit on a Portal-tagged collider continues the cast through the portal's
 * converted space and turns the child camera, and a flag remembers this so portal alpha is reset
 * once the view stops passing through. TeleportRotation and resetRotation adjust the base rotation
 * and angles from outside.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Mouse Orbit")]

public class SmoothMouseOrbit : Script {
    public PlayerController playerController;
    public float distance = 10.0f;

    public float xSpeed = 250.0f;
    public float ySpeed = 120.0f;

    public float yMinLimit = -5f;
    public float yMaxLimit = 70f;

    public LayerMask layerMask;
    public bool putCameraBehindWalls;

    /// <summary>
    /// Rotation applied before the mouse angles; TeleportRotation composes turns into it so the
    /// orbit keeps its orientation.
    /// </summary>
    Quaternion baseRotation = Quaternion.identity;
    float x = 0.0f;
    float y = 0.0f;

    public Transform camera;
    public static int resetDegrees = 30;

    bool isThroughPortal;

    // Use this for initialization
    void Start() {
        var eulerAngles = transform.eulerAngles;
        x = eulerAngles.y;
        y = eulerAngles.x;
    }

    /// <summary>
    /// Returns where the camera may sit between start and end, recursing once per portal hit and
    /// restarting 0.1 units past the hit point, beyond the portal surface.
    /// </summary>
    Vector3 RaycastCamera(Vector3 start, Vector3 end)
    {
        Vector3 dir = end - start;
        float dist = dir.magnitude;
        RaycastHit hit;
        Physics.Raycast(start, dir, out hit, dist, layerMask);
#pragma warning disable
        var collider = hit.collider;
        if (collider)
        {
            if(collider.tag == "Portal")
            {
                Portal portal = 
                    GetComponentFrom<Portal>(collider.gameObject);
                isThroughPortal = true;
                // Each portal crossed converts the camera rotation again, on top of the identity
                // set in UpdateCamera.
                camera.rotation = portal.ConvertRotation(camera.rotation);
                Debug.DrawLine(start, hit.point, Color.blue);
                return RaycastCamera(portal.ConvertPoint(hit.point + dir.normalized * 0.1f), portal.ConvertPoint(end));
            }

            Debug.DrawLine(start, hit.point, Color.red);
            return hit.point;
        }
        Debug.DrawLine(start, end, Color.green);
        return end;
    }

    /// <summary>
    /// Yaw-only orientation including baseRotation, ignoring pitch.
    /// </summary>
    public Quaternion inputRotation
    {
        get
        {
            return baseRotation * Quaternion.Euler(0, x, 0);
        }
    }

    void UpdateCamera()
    {
        // Pitch y turns about X and yaw x about Y, both after baseRotation.
        Quaternion rotation = baseRotation * Quaternion.Euler(y, x, 0);

        Vector3 position = playerController.transform.position;

        Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
        Vector3 idealPosition = rotation * negDistance + position;

        if (!putCameraBehindWalls)
        {
            // The previous flag is saved and cleared, and RaycastCamera sets it again if this cast
            // passes a portal; leaving a portal triggers one alpha reset.
            var isThroughPortal = this.isThroughPortal;
            this.isThroughPortal = false;
            // Reset first, because RaycastCamera changes the camera rotation only when a portal is
            // hit.
            camera.localRotation = Quaternion.identity;
            idealPosition = RaycastCamera(position, idealPosition);
            if(isThroughPortal && !this.isThroughPortal)
                SingletonScript<PortalManager>.i.ResetPortalAlpha();
        }

        transform.rotation = rotation;
        transform.position = idealPosition;
    }

    // only allow if input receieved
    void LateUpdate() {
        // Any key press locks the cursor, and mouse look runs only while it is locked.
        if (Input.anyKey)
            Screen.lockCursor = true;

        if (Screen.lockCursor)
        {
            // Axis values scale by speed and 0.02, so xSpeed 250 turns 5 degrees per unit of mouse
            // axis.
            x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
            y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
        }

        y = ClampAngle(y, yMinLimit, yMaxLimit);
        UpdateCamera();
    }

    public void TeleportRotation(Quaternion rot)
    {
        baseRotation = rot * baseRotation;
        UpdateCamera();
    }

    static public float ClampAngle(float angle, float min, float max)
    {   
        // The remainder keeps the angle's sign, so -370 becomes -10, which the default limits
        // -5..70 clamp to -5.
        return Mathf.Clamp(angle % 360, min, max);
    }

    public void resetRotation()
    {
        // resetDegrees becomes the starting pitch, 30 by default.
        x = 0;
        y = resetDegrees;
        baseRotation = Quaternion.identity;
    }

    /// <summary>
    /// eulerAngles reports 0..360, so a pitch of 350 plus 30 gives 380, which ClampAngle later
    /// reduces to 20.
    /// </summary>
    public void resetRotation(Quaternion q)
    {
        baseRotation = Quaternion.identity;
        var euler = q.eulerAngles;
        x = euler.y;
        y = euler.x + resetDegrees;
    }
}
