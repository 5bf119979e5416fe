/*
 * Handles a touch button that drives both the car and the aeroplane controls on the object tagged
 * "Car". Pressing sets the car's forward input v and the plane's throttle to 1. Releasing sets v
 * to 0 and the throttle to -1.
 */
using UnityEngine;
using Car;
using UnityEngine.EventSystems;

namespace Car
{
public class GasButtonController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
/// <summary>
/// These static references are shared by every button instance, and the last Start call to run sets
/// them.
/// </summary>
private static CarUserControl cuc;
private static Aeroplane.AeroplaneUserControl2Axis auc;

        void Start()
        {
            cuc = GameObject.FindGameObjectWithTag("Car").GetComponent<CarUserControl>();
            auc = GameObject.FindGameObjectWithTag("Car").GetComponent<Aeroplane.AeroplaneUserControl2Axis>();
        }


        public void OnPointerDown(PointerEventData eventData)
        {
            cuc.v = 1;
            auc.throttle = 1;
        }
        
        
        public void OnPointerUp(PointerEventData eventData)
        {
            cuc.v = 0;
            auc.throttle =  -1;
        }

}
}
