/*
 * ScriptableObject asset whose Value is the charge one battery gives.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Battery", menuName = "Items/Battery")]
public class Battery : ScriptableObject
{
    public int Value;
}
