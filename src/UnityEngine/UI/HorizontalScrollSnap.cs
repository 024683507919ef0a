using UnityEngine;

namespace UnityEngine.UI
{
	/// <summary>
	/// Pages sit side by side in screensContainer, pageWidth apart; GotoMenu shows page n and tells
	/// the listeners.
	/// </summary>
	public class HorizontalScrollSnap : MonoBehaviour
	{
		public RectTransform screensContainer;
		public float pageWidth;

		public delegate void MenuUpdated(int _menu);
		public event MenuUpdated MenuUpdatedEvent;

		public void GotoMenu(int _menu)
		{
			Vector3 position = screensContainer.localPosition;
			position.x = -_menu * pageWidth;
			screensContainer.localPosition = position;

			if (MenuUpdatedEvent != null)
				MenuUpdatedEvent(_menu);
		}
	}
}
