// Stand-in for the BxLib SDK's BxUtils namespace; the game imports it and uses no type from it.
namespace BxLib.BxUtils
{
    public static class BxUtilsSdk
    {
    }
}
