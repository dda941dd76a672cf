/*
 * Pulses a UI element's uniform scale back and forth between 1 + fluctuation and 1 - fluctuation,
 * which is 1.3 and 0.7 by default.
 */
using UnityEngine;

public class GraphicBobber : MonoBehaviour
{
    [SerializeField]
    private float speed = 1,
                  fluctuation = 0.3f,
                  threshold = 0.01f;

    private RectTransform rectTransform;

    private float initialScale,
                  largerScale,
                  smallerScale,
                  target,
                  scale;

    void Start()
    {
        rectTransform = GetComponent<RectTransform>();

        initialScale = 1;
        scale = initialScale;
        largerScale = initialScale + fluctuation;
        smallerScale = initialScale - fluctuation;

        target = largerScale;
    }

    void Update()
    {
        // Lerp only approaches its target and never reaches it, so the direction flips once the
        // scale is within threshold.
        if (Mathf.Abs(scale - target) <= threshold)
        {
            // The exact comparison works because target is only ever set to largerScale or
            // smallerScale.
            target = target == largerScale ? smallerScale : largerScale;
        }

        scale = Mathf.Lerp(scale, target, Time.deltaTime * speed);

        rectTransform.localScale = new Vector3(scale, scale, scale);
    }
}
