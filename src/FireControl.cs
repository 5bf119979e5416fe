using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using Cameras;

/// <summary>
/// The throw button: the robot throws a spinner, the camera follows it and comes back to the robot.
/// </summary>
public class FireControl : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    private Transformer transformer;
    [SerializeField]
    private GameObject spinnerPref;
    [SerializeField]
    private AutoCam m_AutoCam;
    [SerializeField]
    private float m_Speed = 20f;
    [SerializeField]
    private float m_LifeTime = 3f;
    private GameObject m_Spinner;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (transformer.BrosokButtonDown())
        {
            // The robot runs along its local -x, so the spinner flies that way.
            Vector3 forward = transformer.transform.rotation * Vector3.left;
            GameObject spinner = m_Spinner = Instantiate(spinnerPref, transformer.transform.position + Vector3.up + forward, Quaternion.identity);
            spinner.GetComponent<Rigidbody>().velocity = forward * m_Speed;
            m_AutoCam.SetTarget(spinner.transform);
            StartCoroutine(RemoveSpinner(spinner));
        }
    }

    IEnumerator RemoveSpinner(GameObject spinner)
    {
        yield return new WaitForSeconds(m_LifeTime);
        Destroy(spinner);
        // An earlier spinner does not take the camera from a later one.
        if (spinner == m_Spinner) CamComeBack();
    }

    public void CamComeBack()
    {
        m_AutoCam.SetTarget(transformer.transform.Find("CamPos"));
    }
}
