/*
 * Clamps a banner's RectTransform to 350..1200 wide and 50..628 high, then pins it vertically to
 * the top or bottom of the screen according to ZALDATOData.isShowBannerBottom.
 */
using UnityEngine;
using UnityEngine.UI;
namespace ZALDATO
{
    public class ResizeBanner : MonoBehaviour
    {
        void OnEnable()
        {
            // The rect size is truncated to whole units; because this runs on every enable, later
            // runs read the size written by earlier ones.
            int width = (int)GetComponent<RectTransform>().rect.width;
            int height = (int)GetComponent<RectTransform>().rect.height;

            int clampedWidth = 0;
            int clampedHeight = 0;

            //ZALDATO BANNER WIDTH AND HEIGHT
            if (width > 350 && width < 1200)
            {
                // Widths inside the open range are kept: 800 stays 800, 1400 becomes 1200 and 300
                // becomes 350.
                clampedWidth = width;
            }
            else if (width >= 1200)
            {
                clampedWidth = 1200;
            }
            else if (width <= 350)
            {
                clampedWidth = 350;
            }

            if (height < 628 && height > 50)
            {
                // Heights are clamped the same way: 700 becomes 628 and 30 becomes 50.
                clampedHeight = height;
            }
            else if (height >= 625)
            {
                clampedHeight = 628;
            }
            else if (height <= 50)
            {
                clampedHeight = 50;

            }

            // sizeDelta equals the rect size only when the anchors meet at one point; with
            // stretched anchors it is added to the span between them.
            GetComponent<RectTransform>().sizeDelta = new Vector2(clampedWidth, clampedHeight);
            // The y position is set half the clamped height from the chosen edge: below the top
            // when false, above the bottom when true.
            if (ZALDATOData.isShowBannerBottom == false)
            {
                // clampedHeight / 2 is integer division, so a 51-unit banner is offset by 25.
                GetComponent<RectTransform>().position = new Vector3(GetComponent<RectTransform>().position.x, Screen.height - (clampedHeight / 2), GetComponent<RectTransform>().position.z);

            }
            else
            {
                GetComponent<RectTransform>().position = new Vector3(GetComponent<RectTransform>().position.x, 0 + (clampedHeight / 2), GetComponent<RectTransform>().position.z);
            }
        }
    }

}
