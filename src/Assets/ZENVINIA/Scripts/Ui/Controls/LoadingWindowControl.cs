/*
 * Shows the loading window with a message; each Show initializes lazily on first use and does
 * nothing when the base Show reports false.
 */
using UnityEngine;

namespace ZENVINIA
{
	public class LoadingWindowControl : WindowControl
	{
		LoadingWindowView loadingWindowView;

		public void Show(string text = "LOADING...")
		{
			Init();

			if(!base.Show())
				return;

			loadingWindowView.Show(null, text);
		}

		public void Show(string key, string text)
		{
			Init();

			if (!base.Show())
				return;

			loadingWindowView.Show(key, text);
		}

		void Init()
		{
			if(isInitialized)
				return;

			base.Init();

			loadingWindowView = GetComponent<LoadingWindowView>();

			isInitialized = true;
		}
	}
}
