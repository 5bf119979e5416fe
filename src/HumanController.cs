/*
 * Turns a walker at a limit taken from the local position of its parent's first child. Once its
 * local |z| or |x| on its facing axis reaches that limit, it steps back 0.1 units and rotates -90
 * degrees about Y.
 */
using UnityEngine;

public class HumanController : MonoBehaviour
{
    Vector3 goToPos;

    void Start()
    {
       goToPos = gameObject.transform.parent.GetChild(0).localPosition;
    }

    void Update()
    {
        Vector3 basePos = transform.localPosition;
        Vector3 distForward = transform.forward;

        // проверка по оси х и z
        if (distForward.z != 0 && Mathf.Abs(basePos.z) >= goToPos.z ||
            distForward.x != 0 && Mathf.Abs(basePos.x) >= goToPos.x)
        {
            transform.position -= transform.forward * 0.1f;
            transform.Rotate(new Vector3( 0, -90, 0));
        }
    }
}
