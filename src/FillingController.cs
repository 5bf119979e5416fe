/*
 * Trigger zone that refills the linked petrol tank when an object tagged Car or Transformer enters
 * it.
 */
using UnityEngine;
using Car;
public class FillingController : MonoBehaviour
{
    [SerializeField]
    private PetrolController petrol;

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Car" || col.gameObject.tag == "Transformer") 
        {
            petrol.FullCistern();
        }
    }
}
