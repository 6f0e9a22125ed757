/*
 * Keeps three Slider handles in step by scaling positions with the ratio of their track lengths,
 * so each sits at the same relative point. Update copies from whichever slider is being dragged;
 * if several are, the later blocks overwrite the earlier ones, so slider3 wins.
 */
using UnityEngine;

public class SlidersLinked1 : MonoBehaviour {
    //Script for making two sliders move together
    public GameObject sliderObj1;
    public GameObject sliderObj2;
	public GameObject sliderObj3;
    Slider slider1;
    Slider slider2;
    Slider slider3;
    float scaleMultiplier1_2;
	float scaleMultiplier2_3;
	float scaleMultiplier1_3;
    // Use this for initialization
    void Start () {
        slider1 = sliderObj1.GetComponent<Slider>();
        slider2 = sliderObj2.GetComponent<Slider>();
        slider3 = sliderObj3.GetComponent<Slider>();
        // Ratios are fixed at Start, which relies on Slider.Awake having set sliderLength; e.g.
        // lengths 4 and 2 give 2, so slider1 at x 3 puts slider2 at 1.5.
        scaleMultiplier1_2 = slider1.sliderLength / slider2.sliderLength;
		scaleMultiplier2_3 = slider2.sliderLength / slider3.sliderLength;
		scaleMultiplier1_3 = slider1.sliderLength / slider3.sliderLength;
    }
    
    // Update is called once per frame
    void Update () {
       
        if(slider1.followFinger == true)
        {
            slider2.centerArrows.localPosition = slider1.centerArrows.localPosition / scaleMultiplier1_2;
			slider3.centerArrows.localPosition = slider1.centerArrows.localPosition / scaleMultiplier1_3;
        }
        if(slider2.followFinger)
        {
            slider1.centerArrows.localPosition = slider2.centerArrows.localPosition * scaleMultiplier1_2;
			slider3.centerArrows.localPosition = slider2.centerArrows.localPosition / scaleMultiplier2_3;
        }
		if(slider3.followFinger) {
			slider1.centerArrows.localPosition = slider3.centerArrows.localPosition * scaleMultiplier1_3;
			slider2.centerArrows.localPosition = slider3.centerArrows.localPosition * scaleMultiplier2_3;
		}
    }
}
