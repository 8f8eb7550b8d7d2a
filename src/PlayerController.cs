/*
 * Turns four on-screen buttons and the arrow keys into driving orders for a Car. Start hooks
 * pointer down, up and exit callbacks onto each button's EventTrigger, and these set or clear one
 * held flag per direction. GetOrder, which the car calls every frame, combines those flags with
 * the keyboard. OnEnable publishes the instance through Current and clears the flags, and losing
 * focus clears them too, so no direction stays stuck on.
 */
using ControlOrder;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerController : MonoBehaviour, IController<Car, CarOrder>
{
    private static PlayerController current;

    [SerializeField] private EventTrigger forwardET;
    [SerializeField] private EventTrigger backET;
    [SerializeField] private EventTrigger leftET;
    [SerializeField] private EventTrigger rightET;

    private bool forward = false;
    private bool back = false;
    private bool left = false;
    private bool right = false;

    public static PlayerController Current
    {
        get
        {
            return current;
        }
    }

    // Handle player input
    public float GetOrder(Car executor, CarOrder order)
    {
        switch (order)
        {
            case CarOrder.Turn:
                float turnValue = 0;
                if (left || Input.GetKey(KeyCode.LeftArrow))       // keyboard handling
                {
                    turnValue--;
                }
                if (right || Input.GetKey(KeyCode.RightArrow))
                {
                    turnValue++;
                }
                return turnValue;
            case CarOrder.Power:
                if (forward || Input.GetKey(KeyCode.UpArrow))
                {
                    if (GameManagers.Current.PropManager.energyTime >= 0)
                    {
                        GameManagers.Current.PropManager.IsEnergy = true;
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
                GameManagers.Current.PropManager.IsEnergy = false;
                return 0;
            case CarOrder.Brake:
                if (back || Input.GetKey(KeyCode.DownArrow))
                {
                    return 1;
                }
                return 0;
        }
        return 0;
    }

    // Use this for initialization
    private void Start()
    {
        SetTrigger(forwardET);
        SetTrigger(backET);
        SetTrigger(leftET);
        SetTrigger(rightET);
    }

    private void OnEnable()
    {
        current = this;
        forward = false;
        back = false;
        left = false;
        right = false;
    }

    private void SetTrigger(EventTrigger trigger)
    {
        // Each call adds three new entries, so running it twice on one trigger would fire every
        // callback twice.
        EventTrigger.Entry entry_down = new EventTrigger.Entry();
        entry_down.eventID = EventTriggerType.PointerDown;
        entry_down.callback.AddListener(ButtonDown);
        trigger.triggers.Add(entry_down);

        EventTrigger.Entry entry_up = new EventTrigger.Entry();
        entry_up.eventID = EventTriggerType.PointerUp;
        entry_up.callback.AddListener(ButtonUp);
        trigger.triggers.Add(entry_up);

        EventTrigger.Entry entry_exit = new EventTrigger.Entry();
        entry_exit.eventID = EventTriggerType.PointerExit;
        entry_exit.callback.AddListener(ButtonExit);
        trigger.triggers.Add(entry_exit);
    }

    private void ButtonUp(BaseEventData eventData)
    {
        ButtonUp(((PointerEventData)eventData).pointerPress);
    }

    /// <summary>
    /// A press finds its button through pointerEnter, while release and exit use pointerPress, the
    /// object that got the press.
    /// </summary>
    private void ButtonDown(BaseEventData eventData)
    {
        ButtonDown(((PointerEventData)eventData).pointerEnter);
    }

    /// <summary>
    /// Sliding a finger off a button ends its input in the same way as lifting it.
    /// </summary>
    private void ButtonExit(BaseEventData eventData)
    {
        ButtonExit(((PointerEventData)eventData).pointerPress);
    }

    /// <summary>
    /// Each check compares against a different button, so an object that matches none of them
    /// changes nothing.
    /// </summary>
    private void ButtonUp(GameObject obj)
    {
        if (obj == forwardET.gameObject)
        {
            forward = false;
        }
        if (obj == backET.gameObject)
        {
            back = false;
        }
        if (obj == leftET.gameObject)
        {
            left = false;
        }
        if (obj == rightET.gameObject)
        {
            right = false;
        }
    }

    private void ButtonDown(GameObject obj)
    {
        if (obj == forwardET.gameObject)
        {
            forward = true;
        }
        if (obj == backET.gameObject)
        {
            back = true;
        }
        if (obj == leftET.gameObject)
        {
            left = true;
        }
        if (obj == rightET.gameObject)
        {
            right = true;
        }
    }

    private void ButtonExit(GameObject obj)
    {
        if (obj == forwardET.gameObject)
        {
            forward = false;
        }
        if (obj == backET.gameObject)
        {
            back = false;
        }
        if (obj == leftET.gameObject)
        {
            left = false;
        }
        if (obj == rightET.gameObject)
        {
            right = false;
        }
    }

    private void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            forward = false;
            back = false;
            left = false;
            right = false;
        }
    }
}
