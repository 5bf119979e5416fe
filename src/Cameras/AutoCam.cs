using UnityEngine;

namespace Cameras
{
    public class AutoCam : MonoBehaviour
    {
        [SerializeField]
        private Transform m_Target;

        public void SetTarget(Transform newTransform)
        {
            m_Target = newTransform;
        }

        private void Update()
        {
            // A destroyed target (a spinner at the end of its flight) is skipped.
            if (m_Target == null) return;
            transform.position = m_Target.position;
            transform.rotation = m_Target.rotation;
        }
    }
}
