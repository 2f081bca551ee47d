/*
 * Shows one image from controlsArray at a time, the one at index currentControls. Prev and Next
 * step that index and play a click, and Update enables only that image every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlsHelp : MonoBehaviour
{
    public Image[] controlsArray;
    public int currentControls;

    // Update is called once per frame
    void Update()
    {
       for(int i = 0; i < controlsArray.Length; i++)
        {
            if(i != currentControls)
            {
                controlsArray[i].enabled = false;
            }
            else
            {
                controlsArray[i].enabled = true;
            }
        }     
    }

    public void Prev()
    {

        currentControls--;

        // Clamping keeps the index inside the array, so Prev at the first image or Next at the
        // last leaves the page unchanged but still clicks.
        currentControls = Mathf.Clamp(currentControls, 0, controlsArray.Length-1);
        
        AudioController.AudioControllerInstance.click.Play();
    }

    public void Next()
    {
        currentControls++;

        currentControls = Mathf.Clamp(currentControls, 0, controlsArray.Length-1);

        AudioController.AudioControllerInstance.click.Play();
    }
}
