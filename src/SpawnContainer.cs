/*
 * Holds two GameObject references, top and bottom, assigned in the inspector.
 */
using UnityEngine;

public class SpawnContainer : MonoBehaviour
{
    public GameObject top;
    public GameObject bottom;
}
