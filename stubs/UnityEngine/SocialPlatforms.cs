// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local platform whose user is not signed in.

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    // The user of the stand-in platform: signed out.
    public class LocalUser : ILocalUser
    {
        public bool authenticated { get { return false; } }
    }

    // A platform with no service behind it.
    public class LocalSocialPlatform : ISocialPlatform
    {
        readonly LocalUser m_LocalUser = new LocalUser();

        public ILocalUser localUser { get { return m_LocalUser; } }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        static ISocialPlatform s_Active;

        public static ISocialPlatform Active
        {
            get { if (s_Active == null) s_Active = new LocalSocialPlatform(); return s_Active; }
            set { s_Active = value; }
        }
    }
}
