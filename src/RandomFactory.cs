/*
 * Returns a game object from Objects by index, or null when the index is out of range.
 */
using UnityEngine;

public class RandomFactory
{
    public GameObject[] Objects;

    public GameObject Get(int i)
    {
        if (i >= 0 && i < Objects.Length)
            return Objects[i];

        return null;
    }

    public GameObject GetRandom()
    {
       // With an empty array this yields 0, which Get rejects, returning null.
       int i = Random.Range(0, Objects.Length);
        return Get(i);
    }
}
