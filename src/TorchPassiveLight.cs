/*
 * Each frame turns the passive light object on or off to match the torch object's own active flag,
 * which TorchLight sets from Torch_On.
 */
using UnityEngine;

public class TorchPassiveLight : MonoBehaviour
{
    public GameObject torchObject;
    public GameObject passiveLightObject;

    // Update is called once per frame
    void Update ()
    {
        EnablePassiveLight();
	}

   void EnablePassiveLight()
    {
        passiveLightObject.SetActive(torchObject.activeSelf);
    }
}
