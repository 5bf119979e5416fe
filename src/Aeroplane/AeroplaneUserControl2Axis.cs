/*
 * Each physics step it reads the joystick's horizontal axis as roll and its vertical axis as
 * pitch, and passes them to the AeroplaneController on the same object. The throttle and air-brake
 * values that other components set on its public fields go along with them.
 */
using CnControls;
using UnityEngine;

namespace Aeroplane
{
    [RequireComponent(typeof (AeroplaneController))]
    public class AeroplaneUserControl2Axis : MonoBehaviour
    {
        // Set by the gas and brake buttons.
        public float throttle;
        public bool airBrakes;

        private AeroplaneController m_Aeroplane;

        private void Start()
        {
            m_Aeroplane = GetComponent<AeroplaneController>();
        }

        private void FixedUpdate()
        {
            float roll = CnInputManager.GetAxis("Horizontal");
            float pitch = CnInputManager.GetAxis("Vertical");
            m_Aeroplane.Move(roll, pitch, throttle, airBrakes);
        }
    }
}
