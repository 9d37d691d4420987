// Stand-in for DoozyUI: a UI element that is shown or hidden, and notifications written to the log.
using UnityEngine;
using UnityEngine.Events;

namespace DoozyUI
{
	public class UIElement : MonoBehaviour
	{
		public string elementName;
		public bool isVisible;

		public void Show(bool instantAction)
		{
			isVisible = true;
		}

		public void Hide(bool instantAction)
		{
			isVisible = false;
		}
	}

	public static class UIManager
	{
		public static void ShowNotification(string notificationName, float lifetime, bool addToNotificationQueue, string title, string message, Sprite icon, string[] buttonNames, UnityAction[] buttonCallbacks, UnityAction hideCallback)
		{
			Debug.Log("Notification " + notificationName + ": " + title + ": " + message);
		}
	}
}
