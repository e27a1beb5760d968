/*
 * Each time the object is enabled, shows one randomly picked entry of skinsObjects and hides the
 * others.
 */
using UnityEngine;

public class SkinInfo : MonoBehaviour
{
    public GameObject[] skinsObjects;
    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
        int rndIndex = Random.Range(0, skinsObjects.Length);
        foreach (GameObject go in skinsObjects) { go.SetActive(false); }
        skinsObjects[rndIndex].SetActive(true);
    }
}
