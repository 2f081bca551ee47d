using UnityEngine;

/// <summary>
/// Copies the parent's sorting order after Update so it matches that frame's value.
/// </summary>
public class SpriteRenderOrderChild : MonoBehaviour
{
    public SpriteRenderer thisSr;
    public SpriteRenderer parentSr;

    // Use this for initialization
    void Start()
    {
        thisSr = GetComponent<SpriteRenderer>();
        string name = transform.gameObject.transform.parent.name;
        // The parent is found by name, so the first object with that name in the scene wins.
        GameObject parent = GameObject.Find(name);
        parentSr = parent.GetComponentInParent<SpriteRenderer>();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        thisSr.sortingOrder = parentSr.sortingOrder;
    }
}
