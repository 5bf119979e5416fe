/*
 * While the pointer is held on this button, the car control's v is -1 and the aeroplane air brakes
 * are on; releasing sets v to 0 and turns them off.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Aeroplane;


namespace Car
{

	public class BrakeButtonController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		/// <summary>
		/// Static, so all instances share these, and each Start overwrites them.
		/// </summary>
		static CarUserControl cuc;
		static AeroplaneUserControl2Axis auc;
		// Use this for initialization
		void Start ()
		{
			cuc = GameObject.FindGameObjectWithTag("Car").GetComponent<CarUserControl>();
			auc = GameObject.FindGameObjectWithTag("Car").GetComponent<AeroplaneUserControl2Axis>();
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			cuc.v = -1;
			auc.airBrakes = true;

		}
		
		public void OnPointerUp(PointerEventData eventData)
		{
			cuc.v = 0f;
			auc.airBrakes = false;
		}

	}
}
