/*
 * Attaches one public integer identifier to a game object, nothing more.
 */
using UnityEngine;

public class GUID : MonoBehaviour
{
    public int guid;
}
