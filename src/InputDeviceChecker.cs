using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Détecte le périphérique utilisé en dernier : souris et clavier ou manette.
/// </summary>
public class InputDeviceChecker : MonoBehaviour
{
    public UnityEvent MouseKeyboardFocusEvent;
    public UnityEvent GamepadFocusEvent;

    private bool m_gamepadFocus;

    private void Awake()
    {
        // Same start as InteractionTooltip: a connected joystick gives the gamepad the focus.
        m_gamepadFocus = Input.GetJoystickNames().Length > 0;
    }

    private void Update()
    {
        bool gamepadPressed = false;
        for (KeyCode key = KeyCode.JoystickButton0; key <= KeyCode.JoystickButton19; key++)
            gamepadPressed |= Input.GetKeyDown(key);

        // Each event fires only when the focus changes device.
        if (gamepadPressed && !m_gamepadFocus)
        {
            m_gamepadFocus = true;
            GamepadFocusEvent.Invoke();
        }
        else if (!gamepadPressed && Input.anyKeyDown && m_gamepadFocus)
        {
            m_gamepadFocus = false;
            MouseKeyboardFocusEvent.Invoke();
        }
    }
}
