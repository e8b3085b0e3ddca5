/*
 * Pulses a UI element by growing its scale 0.01 per frame until x passes 1.3, then shrinking it
 * back toward 1, with the two flags choosing the direction.
 */
using UnityEngine;

public class GoldButtonAnima : MonoBehaviour
{
    RectTransform rectTransform;
    /// <summary>
    /// After Start, this holds the running scale rather than the starting one.
    /// </summary>
    Vector3 originalScal;
    bool big = true;
    bool small;
    // Start is called before the first frame update
    void Start()
    {
        rectTransform = transform.GetComponent<RectTransform>();
        originalScal = rectTransform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        if (big && !small)
        {
            originalScal += new Vector3(0.01f, 0.01f, 0.01f);
            // The step that crosses a limit is never applied to the element; it only flips
            // direction, so the next frame steps back from the overshot value.
            if (originalScal.x <= 1.3f)
            {
                rectTransform.localScale = originalScal;
            }
            else
            {
                big = false;
                small = true;
            }
        }
        if (!big && small)
        {
            originalScal -= new Vector3(0.01f, 0.01f, 0.01f);
            if (originalScal.x >= 1f)
            {
                rectTransform.localScale = originalScal;
            }
            else
            {
                big = true;
                small = false;
            }
        }
    }
}
