// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local platform whose user is not signed in and whose sign-in answers false, unless a test says otherwise.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
        void LoadFriends(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    // The user of the stand-in platform: signed out.
    public class LocalUser : ILocalUser
    {
        bool m_Authenticated;

        public bool authenticated { get { return m_Authenticated; } }

        // Answer a sign-in attempt with: accepted or not (false unless a test changes it).
        public bool authenticateAnswer;

        public void Authenticate(Action<bool> callback)
        {
            m_Authenticated = authenticateAnswer;
            if (callback != null) callback(m_Authenticated);
        }
        public void Authenticate(Action<bool, string> callback)
        {
            m_Authenticated = authenticateAnswer;
            if (callback != null) callback(m_Authenticated, m_Authenticated ? null : "Authentication failed");
        }
        public void LoadFriends(Action<bool> callback) { if (callback != null) callback(false); }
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
