/*
 * Inventory entry that copies a Battery's charge when built; once Initialize supplies the
 * TorchLight, Execute adds that charge to it and plays a sound.
 */
using UnityEngine;

public class BatteryPickUp : IPickUp
{
    private int batteryCharge;
    private TorchLight torchLight;

    public BatteryPickUp(Battery battery)
    {
        batteryCharge = battery.Value;
    }

    public void Initialize(TorchLight _torchlight)
    {
        torchLight = _torchlight;
        
    }

    private void Use()
    {
        torchLight.AddBattery(batteryCharge);
        AudioController.AudioControllerInstance.batteryUse.Play();
    }

    public void Execute()
    {
        Use();
    }

}
