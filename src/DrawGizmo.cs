using UnityEngine;

public class DrawGizmo : MonoBehaviour
{
    public string gizmoName;

    void OnDrawGizmos()
    {
        Color color = new Color(1, 1, 1, 1);
        Gizmos.color = color;
        // The icon file is gizmoName plus ".psd", looked up in the Gizmos folder.
        Gizmos.DrawIcon(transform.position, gizmoName + ".psd");
    }
}
