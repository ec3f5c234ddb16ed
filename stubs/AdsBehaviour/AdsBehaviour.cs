// Stand-in for the ads SDK's AdsBehaviour namespace; the game imports it and uses no type from it.
namespace AdsBehaviour
{
    public static class AdsBehaviourSdk
    {
    }
}
