/// <summary>
/// Draws a top banner with a title, a footer line, a thumbnail and buttons that open web pages
/// through Application.OpenURL. OnGUI does nothing while ELVEVIOPreviewController.AwaitingSS is
/// set. Otherwise it applies Skin first, so the style names held in the string fields resolve
/// against it.
/// </summary>
public class ELVEVIOAssetStoreBuy : UnityEngine.MonoBehaviour
{
	public UnityEngine.GUISkin Skin;
	
	public string MainBannerBg = "Bk_WhtBar";
	public string SubBannerBg = "Bk_GryBar";
	public float MainBannerHeight = 50;
	public float SubBannerHeight = 3;
	
	public string TitleText = "Crazy Rock Products";
	public string TitleAsset = "Lbl_DarkGry";
	public UnityEngine.Rect TitleRect = new UnityEngine.Rect(168, 10, 300, 18);
	
	public string FooterText = "Created by Example Studios Limited";
	public string FooterAsset = "Lbl_Gry";
	public UnityEngine.Rect FooterRect = new UnityEngine.Rect(168, 32, 300, 11);
	
	string _topLeftImage = "Btn_ELVEVIO";
	UnityEngine.Rect _topLeftRect = new UnityEngine.Rect(0, 0, 50, 50);
	
	public string AssetStoreImage = "Btn_StoreThumb";
	public UnityEngine.Rect AssetStoreRect = new UnityEngine.Rect(70, 10, 78, 78);

	public string BuyNowText = "Buy Now $4.00";
	public string BuyNowButton = "Btn_BuyNow";
	public UnityEngine.Vector2 BuyNowOffset = new UnityEngine.Vector2(140, 10);
	public UnityEngine.Vector2 BuyNowSize = new UnityEngine.Vector2(100, 30);

	public string AssetStoreLink = "https://store.example/content";

	void Start()
	{
		if (Skin == null) UnityEngine.Debug.LogError("ELVEVIOAssetStoreBuy: No GUISkin linked up in Inspector");
		if (AssetStoreImage == null) UnityEngine.Debug.LogError("ELVEVIOAssetStoreBuy: No asset store image linked up");
	}
	
	void OnGUI ()
	{
		if (ELVEVIOPreviewController.AwaitingSS) return;		
		UnityEngine.GUI.skin = Skin;
		
		// The main bar spans the full screen width at the top, and the thin sub bar sits directly
		// below it, starting at MainBannerHeight.
		UnityEngine.GUI.Box(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, MainBannerHeight), "", MainBannerBg);
		UnityEngine.GUI.Box(new UnityEngine.Rect(0, MainBannerHeight, UnityEngine.Screen.width, SubBannerHeight), "", SubBannerBg);
		
		// This button opens a fixed address, while the thumbnail and Buy Now buttons both open
		// AssetStoreLink through GoToWebLink.
		if (UnityEngine.GUI.Button(_topLeftRect, "", _topLeftImage)) UnityEngine.Application.OpenURL("https://store.example/publisher");
		if (UnityEngine.GUI.Button(AssetStoreRect, "", AssetStoreImage)) GoToWebLink();
		
		UnityEngine.GUI.Label(TitleRect, TitleText, TitleAsset);
		UnityEngine.GUI.Label(FooterRect, FooterText, FooterAsset);
		
		// Only the Buy Now button follows the right edge, and BuyNowOffset.x is its distance from
		// that edge. E.g. 140 on an 800-wide screen puts it at x 660, and with width 100 it ends
		// at 760.
		if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width - BuyNowOffset.x, BuyNowOffset.y, BuyNowSize.x, BuyNowSize.y), BuyNowText, BuyNowButton)) GoToWebLink();
	}
	
	void GoToWebLink()
	{
		UnityEngine.Application.OpenURL(AssetStoreLink);
	}
}
