/*
 * Swaps the player between a robot body and a car body. TransformPlayer flips isCar, then either
 * moves the car onto the robot after 1.15 s or moves the robot onto the car at once. Both paths
 * end the same way: the follow camera targets the new body's CamPos child, ChangeButtons toggles
 * the controls and the two bodies, and GameController retargets all zombies at the new body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cameras;
using UnityEngine.SceneManagement;

public class TransformButton : MonoBehaviour {

    [SerializeField]
    private GameObject btnJump;
    [SerializeField]
    private GameObject btnShoot;
    [SerializeField]
    private GameObject btnGas;
    [SerializeField]
    private GameObject btnBrake;
    [SerializeField]
    private GameObject btnWings;
    [SerializeField]
    private GameObject btnShootRoket;
    [SerializeField]
    private AutoCam m_AutoCam;
    [SerializeField]
    private GameObject transformer;
    [SerializeField]
    private GameObject car;
    public bool isCar = false;
    private Transform camPos;

	public void TransformPlayer()
    {

        // isCar flips at once, but the robot-to-car swap happens 1.15 s later and a tap before then
        // is ignored; car-to-robot is immediate.
        if (isCar && !car.activeInHierarchy) return;
        isCar = !isCar;
        if (isCar)
        {
            StartCoroutine(FromTransToCar());
        }
        else
        {
            // The robot sits 0.8 below the car and 90 degrees further round in yaw; FromTransToCar
            // applies the inverse offsets, so a round trip returns the car to its starting pose.
            Vector3 roadPos = car.transform.position + new Vector3(0, -0.8f, 0);
            transformer.transform.position = roadPos;
            Vector3 rotCar = car.transform.rotation.eulerAngles;
            transformer.transform.rotation = Quaternion.Euler(0, rotCar.y + 90, 0);
            camPos = transformer.transform.Find("CamPos");
            ChangeButtons();
            FindObjectOfType<GameController>().ChangeOpponent(transformer.transform);
        }
    }
    IEnumerator FromTransToCar()
    {
        yield return new WaitForSeconds(1.15f);
         // The robot stays active and visible through the 1.15 s wait; only ChangeButtons below
         // hides it and shows the car.
         Vector3 roadPos = transformer.transform.position + new Vector3(0,0.8f, 0);
         car.transform.position = roadPos;
        Vector3 transRot = transformer.transform.rotation.eulerAngles;
         car.transform.rotation = Quaternion.Euler(0, transRot.y - 90, 0);
        camPos = car.transform.Find("CamPos");
        ChangeButtons();
        FindObjectOfType<GameController>().ChangeOpponent(car.transform);
    }
    /// <summary>
    /// Robot controls and the robot object are active exactly when isCar is false, car controls and
    /// the car object exactly when it is true.
    /// </summary>
    private void ChangeButtons()
    {
        m_AutoCam.SetTarget(camPos);
        btnJump.SetActive(!isCar);
        btnShoot.SetActive(!isCar);
        btnShootRoket.transform.GetChild(0).gameObject.SetActive(!isCar);
        btnShootRoket.transform.GetChild(1).gameObject.SetActive(!isCar);
        transformer.SetActive(!isCar);
        btnWings.SetActive(isCar);
        btnGas.SetActive(isCar);
        btnBrake.SetActive(isCar);
        car.SetActive(isCar);
    }
}
