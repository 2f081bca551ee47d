/*
 * Declares four parameterless enemy operations: Idle, Attack, Death and Debug.
 */
using UnityEngine;

public interface IEnemy
{
    void Idle();
    void Attack();
    void Death();
    void Debug();
}
