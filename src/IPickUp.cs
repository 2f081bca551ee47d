/*
 * Declares a single parameterless Execute operation for pick-up behaviour implementers.
 */
using UnityEngine;

public interface IPickUp
{
    void Execute();
}
