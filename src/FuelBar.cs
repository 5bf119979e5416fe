/*
 * UI fuel gauge. Setting Value updates the Image fill and a percentage text, and clicking the bar
 * shows a menu panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class FuelBar : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    private Text valueText;
    [SerializeField]
    private GameObject goToMenuPanel;
	private float m_value;

	public float Value
	{
		get { return m_value;  }
		set
		{
			// Negative values clamp to 0, but values above 1 are not capped. For example, 0.456
			// displays as "46".
			if (value < 0)
			{
				m_value = 0;
			}
			else
			{
				m_value = value;
			}
			image.fillAmount = m_value;
            valueText.text = Mathf.RoundToInt(m_value * 100).ToString();
		}
	}
	private Image image;

	void Start ()
	{
		// The image must be fetched before Value is set, because the setter writes
		// image.fillAmount.
		image = GetComponent<Image>();
		Value = 1f;
	}


    public void OnPointerDown(PointerEventData eventData)
    {
        goToMenuPanel.SetActive(true);
    }

}
