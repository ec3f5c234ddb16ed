// Stand-in for the publisher's BxLib SDK (cross-promotion ads and the namespaces the game imports):
// the cross-promotion keeps the ads string it is given and shows nothing.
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

namespace BxLib.BxUtils { }

namespace BxLib.Social { }
