/*
 * Shifts the RawImage's UV rectangle each frame to make the vertical scrolling endless; the
 * texture setter falls back to the object's own RawImage when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

// The play scene's endless background: shows a stage's texture and scrolls it downwards.
public class FullWidthScroller : MonoBehaviour
{
    public RawImage image;
    public float speed = 0.05f;

    public Texture texture
    {
        get { return image != null ? image.texture : null; }
        set
        {
            if (image == null)
                image = GetComponent<RawImage>();
            if (image != null)
                image.texture = value;
        }
    }

    private void Update()
    {
        if (image == null)
            return;
        Rect uv = image.uvRect;
        // Wraps the offset into 0 to 1, so at speed 0.05 one full loop takes 20 seconds.
        uv.y = Mathf.Repeat(uv.y + speed * Time.deltaTime, 1f);
        image.uvRect = uv;
    }
}
