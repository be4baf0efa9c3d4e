/*
 * After a delay, breaks up this object's SplitMeshBomb, detaches the object from its parent, and
 * spawns the explosion prefab if one is set.
 */
using UnityEngine;
using System.Collections;

public class ExplosionScheduler : MonoBehaviour
{
    public GameObject m_HugeExplosionPrefab;
    public float m_InitialDelay = 0.5f;

    /// <summary>
    /// Start runs as a coroutine, so the wait delays everything after it.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(m_InitialDelay);
        SplitMeshBomb r = (SplitMeshBomb)GetComponent(typeof(SplitMeshBomb));
        r.PrepareToBreakUp();
        r.BreakUpWhenReady();
        transform.parent = null;
        if (m_HugeExplosionPrefab)
        {
            Instantiate(m_HugeExplosionPrefab, transform.position, Quaternion.identity);
        }
    }

}
