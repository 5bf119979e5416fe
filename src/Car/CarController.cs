using UnityEngine;

namespace Car
{
    [RequireComponent(typeof (Rigidbody))]
    public class CarController : MonoBehaviour
    {
        [SerializeField]
        private float m_DriveForce = 8000f;
        [SerializeField]
        private float m_BrakeForce = 12000f;
        [SerializeField]
        private float m_ReverseForce = 4000f;
        [SerializeField]
        private float m_Topspeed = 30f;
        [SerializeField]
        private float m_SteerSpeed = 60f; // degrees per second once the car moves at 5 units per second

        private Rigidbody m_Rigidbody;

        private void Start()
        {
            m_Rigidbody = GetComponent<Rigidbody>();
        }

        /// <summary>
        /// Drives by forces, so the aeroplane's forces add to them. A negative footbrake brakes, then
        /// reverses once the car stands; the handbrake holds it.
        /// </summary>
        public void Move(float steering, float accel, float footbrake, float handbrake)
        {
            steering = Mathf.Clamp(steering, -1, 1);
            accel = Mathf.Clamp(accel, 0, 1);
            footbrake = -1 * Mathf.Clamp(footbrake, -1, 0);
            handbrake = Mathf.Clamp(handbrake, 0, 1);

            Vector3 heading = transform.forward;
            heading.y = 0;
            heading.Normalize();
            Vector3 flatVelocity = m_Rigidbody.velocity;
            flatVelocity.y = 0;
            float speed = Vector3.Dot(flatVelocity, heading);

            // Steering turns the car only while it moves, the other way round in reverse.
            transform.Rotate(new Vector3(0, steering * m_SteerSpeed * Mathf.Clamp(speed / 5, -1, 1) * Time.deltaTime, 0));

            Vector3 force = Vector3.zero;
            if (speed < m_Topspeed) force += heading * accel * m_DriveForce;
            if (speed > 0.5f) force -= heading * footbrake * m_BrakeForce;
            else if (speed > -m_Topspeed / 3) force -= heading * footbrake * m_ReverseForce;
            // The wheels grip: what slides sideways is taken off in one step, and with the handbrake all of it.
            Vector3 slide = handbrake > 0 ? flatVelocity : flatVelocity - heading * speed;
            force -= slide * m_Rigidbody.mass / Time.deltaTime;
            m_Rigidbody.AddForce(force);
        }
    }
}
