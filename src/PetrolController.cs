using UnityEngine;
using Car;

/// <summary>
/// Joins the tank to the bodies: an empty FuelBar stops the robot (V = -1) and holds the car (V = -2).
/// </summary>
public class PetrolController : MonoBehaviour
{
    [SerializeField]
    private FuelBar fuelBar;
    [SerializeField]
    private Transformer transformer;
    [SerializeField]
    private CarUserControl carUserControl;

    void Update()
    {
        if (fuelBar.Value <= 0)
        {
            transformer.V = -1;
            carUserControl.V = -2;
        }
    }

    public void FullCistern()
    {
        fuelBar.Value = 1;
        transformer.V = 0;
        carUserControl.V = 0;
    }
}
