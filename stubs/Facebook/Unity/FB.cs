// Stand-in for the Facebook SDK's entry point (Facebook.Unity.FB); the game imports the namespace and calls nothing in it.
namespace Facebook.Unity
{
    public static class FB
    {
    }
}
