using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public Transform Target;
    public float distance = 10;
    public float height = 5;
    public float damping = 3;

    void LateUpdate()
    {
        if (Target == null)
            return;

        Vector3 wanted = Target.position - Target.forward * distance + Vector3.up * height;
        transform.position += (wanted - transform.position) * Mathf.Clamp01(damping * Time.deltaTime);
        transform.LookAt(Target);
    }
}
