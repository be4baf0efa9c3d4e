/*
 * Draws an editor icon at this object's position, named gizmoName plus ".psd".
 */
using UnityEngine;

public class DrawGizmo : MonoBehaviour
{
    public string gizmoName;

    void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawIcon(transform.position, gizmoName + ".psd");
    }
}
