/*
 * Spins the object by Speed degrees per second around RotateVector, pivoting on either its
 * renderer's bounds centre or its own position.
 */
using UnityEngine;

public class RotatorScript : MonoBehaviour
{

    public bool BoundsCenterMode = false;
    public float Speed = 1;
    public Vector3 RotateVector = new Vector3(0, 1, 0);

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (BoundsCenterMode)
            transform.RotateAround(renderer.bounds.center, RotateVector, Speed*Time.deltaTime);
        else
            transform.RotateAround(transform.position, RotateVector, Speed*Time.deltaTime);
    }
}
