/*
 * Broadcasts the given element id as an immediate ELEMENT_SET message for ElementSetterListener.
 */
using UnityEngine;
using com.ootii.Messages;

namespace GarleLin
{
    public class ElementSetterDispatcher : MonoBehaviour
    {
        public void SendMessage(string elementId)
        {
            MessageDispatcher.SendMessage(this, "ELEMENT_SET", elementId, 0);
        }
    }
}
