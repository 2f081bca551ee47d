/*
 * Destroys its own object when its particle system has finished. If Start found the object in the
 * player MovementController's particleList, it is removed from that list first.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleAutoDestroy : MonoBehaviour
{
    public ParticleSystem ps;
    public MovementController moveCon;
    public bool isList;

    // Use this for initialization
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
        moveCon = GameObject.FindGameObjectWithTag("Player").GetComponent<MovementController>();

        foreach(GameObject particle in moveCon.particleList)
        {
            if(particle == this.gameObject)
            {
                isList = true;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The ps check means an object without a ParticleSystem is never destroyed by this
        // component.
        if (ps && !ps.IsAlive())
        {
            if (isList)
            {
                moveCon.particleList.Remove(this.gameObject);
            }
            

            Destroy(this.gameObject);
        }
    }
}
