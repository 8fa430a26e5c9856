/*
 * Health bar widget: sets the slider fill, starting full, the name label, and the bar width with a
 * fixed height of 16.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeSlider : MonoBehaviour {

    public Slider slider;
    public Text nameText;
	void Start () {
        setProgress(1);

	}
    
    public void setName(string name)
    {
        nameText.text = name;
    }
    

    void Update ()
    {

      
    }
    public void setProgress(float progress)
    {
        
        slider.value = progress;
        
    }

    public void setLifeSliderLength(float length)
    {
        
        // Role sizes this as lifeValue × 8.
        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(length, 16);
    }
}
