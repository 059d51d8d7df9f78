using UnityEngine;

namespace ZENVINIA
{
	/// <summary>
	/// Base of every ZENVINIA window: shows and hides its object and registers it in ScreenControl.
	/// </summary>
	public class WindowControl : MonoBehaviour
	{
		[HideInInspector] public bool isInitialized;
		[HideInInspector] public bool isRegistered;

		/// <summary>When shown, the window takes full control: the game underneath gets no touches.</summary>
		public bool isTakingFullControl;

		public void Init()
		{
			WindowView view = GetComponent<WindowView>();

			if (view != null && view.doesOverrideWindowControlTakingControl != WindowView.DoesOverrideWindowControlTakingControl.DontOverride)
			{
				isTakingFullControl = view.doesOverrideWindowControlTakingControl == WindowView.DoesOverrideWindowControlTakingControl.TakesControl;
			}
		}

		/// <summary>
		/// Opens the window. True when the window is open (also when it already was), false when the UI is disabled.
		/// </summary>
		public bool Show()
		{
			if (isRegistered && gameObject.activeSelf)
				return true;

			if (!MultiplayerState.isUIEnabled)
				return false;

			gameObject.SetActive(true);

			ZENVINIASingleton<ScreenControl>.Instance.Register(this);
			isRegistered = true;

			if (isTakingFullControl)
			{
				MultiplayerState.isFullControlOnMulti = true;
				ZENVINIAHandler.OnBlockTouches(true);
			}

			return true;
		}

		public void Hide()
		{
			gameObject.SetActive(false);

			Unregister();
		}

		public void Unregister()
		{
			if (!isRegistered)
				return;

			isRegistered = false;

			ZENVINIASingleton<ScreenControl>.Instance.Unregister(this);

			if (isTakingFullControl && !ZENVINIASingleton<ScreenControl>.Instance.IsAnyWindowTakingFullControl())
			{
				MultiplayerState.isFullControlOnMulti = false;
				ZENVINIAHandler.OnBlockTouches(false);
			}
		}
	}
}
