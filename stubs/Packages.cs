// Stand-in written for this project for the Unity packages the scripts use: UI Text, TextMesh Pro,
// Cinemachine's FreeLook camera and the Input System's actions. Nothing is drawn; each keeps the
// values the scripts set and read.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : MonoBehaviour
    {
        public int value;
    }

    /// <summary>TextMesh Pro's input field calls Validate once for each typed character.</summary>
    public abstract class TMP_InputValidator
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}

namespace Cinemachine
{
    public struct AxisState
    {
        public float Value;
    }

    public class CinemachineFreeLook : MonoBehaviour
    {
        public AxisState m_XAxis, m_YAxis;
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    public class InputAction
    {
        public string name;
        public bool enabled { get; private set; }
        public event Action<CallbackContext> started, performed, canceled;

        public InputAction(string name = null) { this.name = name; }
        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        /// <summary>host: the control moved to value: started, then performed.</summary>
        public void Raise(object value)
        {
            if (!enabled) return;
            started?.Invoke(new CallbackContext(value, InputActionPhase.Started));
            performed?.Invoke(new CallbackContext(value, InputActionPhase.Performed));
        }

        /// <summary>host: the control was released: canceled.</summary>
        public void End()
        {
            if (enabled) canceled?.Invoke(new CallbackContext(null, InputActionPhase.Canceled));
        }

        public struct CallbackContext
        {
            readonly object value;
            public InputActionPhase phase { get; }

            /// <summary>host: a context with a value and phase, as PlayerInput hands to the scripts' handlers.</summary>
            public CallbackContext(object value, InputActionPhase phase) { this.value = value; this.phase = phase; }

            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;
            public T ReadValue<T>() => value is T t ? t : default;
            public bool ReadValueAsButton() => value is bool b ? b : value is float f && f >= 0.5f;
        }
    }
}
