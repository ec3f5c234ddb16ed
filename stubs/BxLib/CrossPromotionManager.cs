// Stand-in for the publisher's BxLib SDK's cross-promotion ads: it keeps the ads string it is given
// and shows nothing.
namespace BxLib.BxAds.CrossPromotion
{
	public class CrossPromotionManager
	{
		static CrossPromotionManager _instance;

		public string Ads { get; private set; }

		public static CrossPromotionManager GetInstance()
		{
			return _instance ?? (_instance = new CrossPromotionManager());
		}

		public void SetAds(string ads)
		{
			Ads = ads;
		}
	}
}
