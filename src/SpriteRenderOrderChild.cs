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
        GameObject parent = transform.parent.gameObject;
        parentSr = parent.GetComponentInParent<SpriteRenderer>();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        thisSr.sortingOrder = parentSr.sortingOrder;
    }
}
