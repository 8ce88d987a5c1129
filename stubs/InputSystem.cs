// Stand-in for Unity's input system: named actions whose values and presses the host sets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class PlayerInput : MonoBehaviour
    {
        public InputActionAsset actions;
        public string currentControlScheme;
    }

    public class InputActionAsset
    {
        private readonly Dictionary<string, InputAction> _actions;

        public InputActionAsset(params string[] actionNames)
        {
            _actions = actionNames.ToDictionary(n => n, n => new InputAction());
        }

        public InputAction this[string actionName] => _actions.TryGetValue(actionName, out InputAction action)
            ? action : throw new KeyNotFoundException("no action named " + actionName);
    }

    public class InputAction
    {
        public struct CallbackContext
        {
            public bool performed { get; internal set; }
        }

        private object _value;

        public event Action<CallbackContext> performed;

        /// <summary>
        /// A stored value of another type reads as default here, whereas Unity's ReadValue throws.
        /// </summary>
        public TValue ReadValue<TValue>() where TValue : struct => _value is TValue value ? value : default;

        public void SetValue(object value) => _value = value;

        public void Perform() => performed?.Invoke(new CallbackContext { performed = true });
    }
}
