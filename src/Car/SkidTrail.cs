/*
 * Coroutine that checks once per frame whether the trail's grandparent is gone, and from then on
 * schedules its own destruction m_PersistTime seconds later.
 */
using System.Collections;
using UnityEngine;

namespace Car
{
    public class SkidTrail : MonoBehaviour
    {

        [SerializeField]
        private float m_PersistTime;

        private IEnumerator Start()
        {
            while (true)
            {
                yield return null;

                if(transform.parent.parent == null)
                {
                    Destroy(gameObject, m_PersistTime);
                }
            }
        }
    }
}
