/*
 * Each frame copies the parent's sprite flipX and world position onto this object.
 */
using UnityEngine;

public class MirrorParent : MonoBehaviour
{
    public GameObject parent;
    private SpriteRenderer spriteRenderer;
    private SpriteRenderer pSpriteRenderer;

    /// <summary>
    /// The renderers are cached here, so parent must already be assigned when the object wakes.
    /// </summary>
    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        pSpriteRenderer = parent.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateMirror();
    }

    private void UpdateMirror()
    {
        spriteRenderer.flipX = pSpriteRenderer.flipX;
        transform.position = parent.transform.position;
    }
}
