/*
 * Base for menus that fade a CanvasGroup in and out through UIManager, turning raycast blocking on
 * and off with visibility.
 */
using UnityEngine;

public class MenuBase : MonoBehaviour
{
    public CanvasGroup FadeParent;
    public float FadeInTime = 0.3f;

    [SerializeField]
    private float FadeOutTime = 0.3f;

    public virtual void Enable()
    {
        gameObject.SetActive(true);
        // Alpha is reset to 0, so each opening fades in from fully transparent.
        FadeParent.alpha = 0;

        StartCoroutine(UIManager.Instance.FadeIn(FadeParent, FadeInTime, 1));

        FadeParent.blocksRaycasts = true;
    }

    public virtual void Disable()
    {
        // Unity cannot start a coroutine on an inactive object, so the fade is skipped when the
        // menu is already hidden.
        if(gameObject.activeInHierarchy)
        {
            StartCoroutine(UIManager.Instance.FadeOut(FadeParent, FadeOutTime));
        }

        FadeParent.blocksRaycasts = false;
    }

    public virtual void DisableAndRemove(bool destroy = true)
    {
        Disable();

        if(destroy)
        {
            // Both branches wait FadeOutTime so the fade can finish first; Invoke finds DisableGO
            // by name.
            Destroy(gameObject, FadeOutTime);
        }
        else
        {
            Invoke("DisableGO", FadeOutTime);
        }
    }

    private void DisableGO()
    {
        gameObject.SetActive(false);
    }
}
