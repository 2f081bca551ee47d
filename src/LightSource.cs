/*
 * Reaction that shows or hides a light object. Start hides it unless spawnsOn is set, and React
 * flips it when toggle is on but otherwise only switches it on.
 */
using UnityEngine;

public class LightSource : MonoBehaviour, Reaction
{
    public GameObject lightObject;
    public bool toggle;
    public bool spawnsOn;


    private void Start()
    {
        if(spawnsOn == false)
        {
            lightObject.SetActive(false);
        }
    }

    public void React()
    {
        if (toggle)
        {
            lightObject.SetActive(!lightObject.activeSelf);
        }
        else if (lightObject.activeSelf == false)
        {
            lightObject.SetActive(true);
        }
    }
}
