using UnityEngine;
using UnityEngine.EventSystems;

/* This component animates UI elements on hover and on click.
Good place to start for creating more involved button states */
public class ButtonAnimator : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    private Animator buttonAnimator;

    void Start()
    {
        // Fetched once in Start; pointer events on an object without an Animator will throw.
        this.buttonAnimator = this.GetComponent<Animator>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        this.buttonAnimator.SetTrigger("Highlighted");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        this.buttonAnimator.SetTrigger("Normal");
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        this.buttonAnimator.SetTrigger("Pressed");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // On release, the button returns to Highlighted only if the pointer is still over it;
        // releasing elsewhere resets it to Normal.
        if (eventData.hovered.Contains(this.gameObject))
        {
            this.buttonAnimator.SetTrigger("Highlighted");
        }
        else
        {
            this.buttonAnimator.SetTrigger("Normal");
        }
    }
}
