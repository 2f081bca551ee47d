/*
 * ScriptableObject asset whose Value is how much health a pickup restores.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Health", menuName = "Items/Health")]
public class Health : ScriptableObject
{
    public int Value;
}
