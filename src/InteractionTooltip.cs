/*
 * Swaps the button-prompt sprites on two tooltip action layouts between mouse-and-keyboard art and
 * gamepad art. Awake picks the first set from the joystick list, then Start subscribes both
 * setters to the focus events of the first InputDeviceChecker found, so later device switches
 * re-skin the prompts.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class InteractionTooltip : MonoBehaviour
{
    [TabGroup("LINKS")]
    [SerializeField] private InteractionActionLayout m_interactionAction = null;
    [TabGroup("LINKS")]
    [SerializeField] private InteractionActionLayout m_useAction = null;

    [TabGroup("BUTTONS SPRITES")]
    [Header("Mouse and Keyboard")]
    [SerializeField] private Sprite m_interactMouseKeyboardButtonSprite = null;
    [TabGroup("BUTTONS SPRITES")]
    [SerializeField] private Sprite m_useMouseKeyboardButtonSprite = null;

    [TabGroup("BUTTONS SPRITES")]
    [Header("Gamepad")]
    [SerializeField] private Sprite m_interactGamepadButtonSprite = null;
    [TabGroup("BUTTONS SPRITES")]
    [SerializeField] private Sprite m_useGamepadButtonSprite = null;

    private void Awake()
    {
        // An empty joystick list selects keyboard art, and any entry at all selects gamepad art.
        if(Input.GetJoystickNames().Length == 0)
        {
            UseMouseKeyboardButtons();
        }
        else
        {
            UseGamepadButtons();
        }
    }

    private void Start()
    {
        InputDeviceChecker inputDevice = FindObjectOfType<InputDeviceChecker>();
        // Without a checker in the scene, the prompts keep the Awake choice for good.
        if(inputDevice)
        {
            inputDevice.MouseKeyboardFocusEvent.AddListener(UseMouseKeyboardButtons);
            inputDevice.GamepadFocusEvent.AddListener(UseGamepadButtons);
        }
    }

    public void UseMouseKeyboardButtons()
    {
        m_interactionAction.GetButtonImage().sprite = m_interactMouseKeyboardButtonSprite;
        m_useAction.GetButtonImage().sprite = m_useMouseKeyboardButtonSprite;
    }


    public void UseGamepadButtons()
    {
        m_interactionAction.GetButtonImage().sprite = m_interactGamepadButtonSprite;
        m_useAction.GetButtonImage().sprite = m_useGamepadButtonSprite;
    }
}
