/*
 * While enabled, this component listens for ELEMENT_SET messages. It passes the message data, as a
 * string, to the linked UIElementShowHide as the element name.
 */
using UnityEngine;
using com.ootii.Messages;

namespace GarleLin
{
    public class ElementSetterListener : MonoBehaviour
    {
        [SerializeField]
        private UIElementShowHide showHide;

        private void OnEnable()
        {
            MessageDispatcher.AddListener("ELEMENT_SET", OnMessageReceived);
        }

        private void OnDisable()
        {
            MessageDispatcher.RemoveListener("ELEMENT_SET", OnMessageReceived);
        }

        private void OnDestroy()
        {
            MessageDispatcher.RemoveListener("ELEMENT_SET", OnMessageReceived);
        }

        private void OnMessageReceived(IMessage message)
        {
            // A message with null data throws here, because ToString is called on it.
            showHide.SetElementName(message.Data.ToString());
        }
    }
}
