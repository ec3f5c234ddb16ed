// Stand-in for the quest service's reader of milestone reward data: the data is UTF-8 text of
// "key:value" pairs separated by commas, such as "id:drive_100_km,coin1:100".
using System.Collections.Generic;
using System.Text;

public static class MilestoneSerializer
{
    public static string DeserializeFromByteArray(byte[] data)
    {
        return Encoding.UTF8.GetString(data);
    }

    public static Dictionary<string, string> DesSerializeFromString(string data)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        foreach (string pair in data.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            string[] kv = pair.Split(new[] { ':' }, 2);
            if (kv.Length == 2)
                values[kv[0]] = kv[1];
        }
        return values;
    }
}
