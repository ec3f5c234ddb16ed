/*
 * Maps GameMessageType values onto the string-keyed Messenger and Messenger<int>. Each method
 * turns the enum value into its name with ToString and forwards it, so a listener and a broadcast
 * for the same value use the same key. The int overloads go through the separate typed messenger.
 */
using System;

public static class GameMessenger
{
    public static void AddListener(GameMessageType type, Action<int> action)
    {
        Messenger<int>.AddListener(type.ToString(), action);
    }

    public static void AddListener(GameMessageType type, Action action)
    {
        Messenger.AddListener(type.ToString(), action);
    }

    public static void RemoveListener(GameMessageType type, Action<int> action)
    {
        Messenger<int>.RemoveListener(type.ToString(), action);
    }

    public static void RemoveListener(GameMessageType type, Action action)
    {
        Messenger.RemoveListener(type.ToString(), action);
    }

    public static void Broadcast(GameMessageType type, int i)
    {
        Messenger<int>.Broadcast(type.ToString(), i);
    }

    public static void Broadcast(GameMessageType type)
    {
        Messenger.Broadcast(type.ToString());
    }
}
