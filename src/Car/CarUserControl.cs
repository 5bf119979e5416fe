using Car;
using CnControls;
using UnityEngine;

namespace Car
{
    [RequireComponent(typeof (CarController))]
    public class CarUserControl : MonoBehaviour
    {
        private CarController m_Car; // the car controller we want to use
        private float h;

		public float V { get; set; }
        public float v;

        private void Start()
        {
            // get the car controller
            m_Car = GetComponent<CarController>();
        }


        private void FixedUpdate()
        {
            // pass the input to the car!
            h = CnInputManager.GetAxis("Horizontal");
            // When V is -2, Move gets no drive input and 1 as its last argument; otherwise the gas
            // button's v feeds both inputs.
            if (V == -2)
            {
                m_Car.Move(h, 0f, 0f, 1f);
            } else m_Car.Move(h, v, v, 0f);
        }
    }
}
