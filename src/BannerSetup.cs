/*
 * Shows or hides the banner at startup from AppSettings.Banner, moving the menu and user widgets'
 * bottom anchors and the banner's top anchor by one shared offset.
 */
using UnityEngine;

public class BannerSetup : MonoBehaviour {

	public UIWidget menuWidget;
	public UIWidget bannerWidget;
	public UIWidget userWidget;

	public UIRoot uiRoot;

	void Awake()
	{
		menuWidget.gameObject.SetActive(true);
		if (AppSettings.Banner) ShowBanner();
		else HideBanner();
	}

	void ShowBanner()
	{
		// The offset is 16% of the shorter of manualHeight and its width-scaled value: 720 at
		// 720x1280 gives 720*720/1280 = 405, times 0.16 gives 64.
		int yOffset = (int)(Mathf.Min(uiRoot.manualHeight,(uiRoot.manualHeight*Screen.width/Screen.height))*0.16f);
		bannerWidget.gameObject.SetActive(true);
		menuWidget.bottomAnchor.absolute = yOffset;
		userWidget.bottomAnchor.absolute = yOffset;
		bannerWidget.topAnchor.absolute = yOffset;
	}

	void HideBanner()
	{
		menuWidget.bottomAnchor.absolute = 0;
		userWidget.bottomAnchor.absolute = 0;
		bannerWidget.topAnchor.absolute = 0;
		bannerWidget.gameObject.SetActive(false);
	}
}
