using UnityEngine;

namespace Aeroplane
{
    [RequireComponent(typeof (Rigidbody))]
    public class AeroplaneController : MonoBehaviour
    {
        [SerializeField]
        private float m_MaxEnginePower = 20000f;
        [SerializeField]
        private float m_ThrottleChangeSpeed = 0.5f; // engine power gained or lost per second
        [SerializeField]
        private float m_Lift = 500f; // per unit of forward speed
        [SerializeField]
        private float m_Drag = 400f;
        [SerializeField]
        private float m_AirBrakesEffect = 4f;
        [SerializeField]
        private float m_TurnSpeed = 40f; // degrees per second

        private float m_EnginePower;
        private Rigidbody m_Rigidbody;

        private void Start()
        {
            m_Rigidbody = GetComponent<Rigidbody>();
        }

        /// <summary>
        /// The throttle winds the engine power up or down; lift grows with forward speed until the car
        /// leaves the ground. Roll turns the heading, pitch the nose.
        /// </summary>
        public void Move(float roll, float pitch, float throttle, bool airBrakes)
        {
            m_EnginePower = Mathf.Clamp(m_EnginePower + throttle * m_ThrottleChangeSpeed * Time.deltaTime, 0, 1);
            float forwardSpeed = Mathf.Max(0, Vector3.Dot(m_Rigidbody.velocity, transform.forward));
            m_Rigidbody.AddForce(transform.forward * m_EnginePower * m_MaxEnginePower);
            m_Rigidbody.AddForce(Vector3.up * forwardSpeed * m_Lift);
            m_Rigidbody.AddForce(-m_Rigidbody.velocity * m_Drag * (airBrakes ? m_AirBrakesEffect : 1));
            transform.Rotate(new Vector3(-pitch, roll, 0) * m_TurnSpeed * Time.deltaTime);
        }
    }
}
