// Stand-in for Unity's physics: bodies that move by their velocity, and colliders whose contacts
// the host gives, since nothing here detects them. No gravity.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 centerOfMass;
        internal Vector3 force;

        // Unity's default mode: the velocity changes by force / mass over the frame, in the physics step.
        public void AddForce(Vector3 force)
        {
            this.force += force;
        }

        public Vector3 GetPointVelocity(Vector3 worldPoint)
        {
            return velocity + Vector3.Cross(angularVelocity, worldPoint - transform.TransformPoint(centerOfMass));
        }

        internal void Step()
        {
            velocity += force * (Time.deltaTime / mass);
            force = Vector3.zero;
            transform.position += velocity * Time.deltaTime;
        }
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public struct JointSpring
    {
        public float spring, damper;
    }

    public struct WheelFrictionCurve
    {
        public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness;
    }

    public struct WheelHit
    {
        public Vector3 point;
    }

    public class WheelCollider : Collider
    {
        public float radius;
        public float suspensionDistance;
        public JointSpring suspensionSpring;
        public WheelFrictionCurve forwardFriction, sidewaysFriction;
        public float brakeTorque;
        // Set by the host: the wheel stands on the ground until it says otherwise.
        public bool isGrounded = true;

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit();
            hit.point = transform.position - transform.up * radius;
            return isGrounded;
        }
    }
}
