// Stand-in for the quest service's reader of milestone reward data.
using System.Collections.Generic;

public static class MilestoneSerializer
{
    public static string DeserializeFromByteArray(byte[] data)
    {
        return string.Empty;
    }

    public static Dictionary<string, string> DesSerializeFromString(string data)
    {
        return new Dictionary<string, string>();
    }
}
