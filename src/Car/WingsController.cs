/*
 * Toggles the wings. While they are open, the aeroplane controller, its input and the particle
 * effect are enabled. The two wing objects slide in mirror image along local X.
 */
using UnityEngine;
using System.Collections;

namespace Car
{
    public class WingsController : MonoBehaviour
    {
        [SerializeField]
        private GameObject leftWing;
        [SerializeField]
        private GameObject rightWing;
        [SerializeField]
        private GameObject m_particleEffect;

        private GameObject car;
        
        /// <summary>
        /// Being static, the open state is shared by all instances, and Start resets it to closed.
        /// </summary>
        private static bool open = false;

        public bool Open
        {
            get { return open; }

        }

        public void Start()
        {
            open = false;
            car = GameObject.FindGameObjectWithTag("Car");
            car.GetComponent<Aeroplane.AeroplaneController>().enabled = open;
            car.GetComponent<Aeroplane.AeroplaneUserControl2Axis>().enabled = open;
        }


        public void OpenCloseWings()
        {
            // Stops any slide still running, so that two coroutines never move the wings in
            // opposite directions at once.
            StopAllCoroutines();
            if (!open)
            {
                StartCoroutine(SlideWings(26.5f, 0.5f));
            }else StartCoroutine(SlideWings(-38f, -0.5f));
        }

        
        IEnumerator SlideWings(float endXPos, float delta)
		{
            open = !open;
            car.GetComponent<Aeroplane.AeroplaneController>().enabled = open;
            car.GetComponent<Aeroplane.AeroplaneUserControl2Axis>().enabled = open;
            m_particleEffect.SetActive(open);

            Vector3 wingPos = rightWing.transform.localPosition;
            // When opening, this loops while x <= 26.5 and adds 0.5 each frame. When closing, open
            // is false, so it loops while x > -38 and adds -0.5.
            while ((wingPos.x <= endXPos)==open)
		    {
                yield return new WaitForEndOfFrame();
                wingPos.x += delta;
                rightWing.transform.localPosition = wingPos;
                // The left wing mirrors the right one by negating x.
                leftWing.transform.localPosition = new Vector3(-wingPos.x, wingPos.y, wingPos.z);
            }
        }
    }
}
