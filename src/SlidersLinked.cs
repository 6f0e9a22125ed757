using UnityEngine;

public class SlidersLinked : MonoBehaviour {
    //Script for making two sliders move together
    public GameObject sliderObj1;
    public GameObject sliderObj2;
    Slider slider1;
    Slider slider2;
    float scaleMultiplier;
    // Use this for initialization
    void Start () {
        slider1 = sliderObj1.GetComponent<Slider>();
        slider2 = sliderObj2.GetComponent<Slider>();
        // This is the ratio of travel lengths, so both sliders sit at the same fraction of their
        // range. It must be read after both Awakes have set sliderLength.
        scaleMultiplier = slider1.sliderLength / slider2.sliderLength;
    }
    
    // Update is called once per frame
    void Update () {
       
        if(slider1.followFinger == true)
        {
            // If both report followFinger, slider2 drives last and wins.
            slider2.centerArrows.localPosition = slider1.centerArrows.localPosition / scaleMultiplier;
        }
        if (slider2.followFinger == true)
        {
            slider1.centerArrows.localPosition = slider2.centerArrows.localPosition * scaleMultiplier;
        }
    }
}
