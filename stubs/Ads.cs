// Stand-in for the game's ad plugin wrapper pelrefenAds: records whether the banner is shown.
public static class pelrefenAds
{
	public static bool bannerShown { get; private set; }

	public static void showBanner() { bannerShown = true; }
	public static void hideBanner() { bannerShown = false; }
}
