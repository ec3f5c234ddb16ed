// Stand-in for the BxLib SDK's Social namespace; the game imports it and uses no type from it.
namespace BxLib.Social
{
    public static class BxSocialSdk
    {
    }
}
