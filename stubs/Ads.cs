// Stand-in for the game's ad plugin wrapper pelrefenAds: the banner calls do nothing.
public static class pelrefenAds
{
	public static void showBanner() { }
	public static void hideBanner() { }
}
