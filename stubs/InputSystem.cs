// Stand-in for the Unity engine: the value that PlayerInput sends with each action message. No input
// devices: the host sends it with GameObject.SendMessage.
namespace UnityEngine.InputSystem
{
    public class InputValue
    {
        private readonly object _value;

        public InputValue(object value)
        {
            _value = value;
        }

        public T Get<T>() => (T)_value;
    }
}
