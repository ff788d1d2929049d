using System.IO;
using UnityEngine;

public static class ReadProtoBuffConfig
{
    //读取StreamingAssets下的 name.bytes 配置
    public static T ReadDataConfig<T>(string name)
    {
        using (FileStream fs = File.OpenRead(Application.streamingAssetsPath + "/" + name + ".bytes"))
        {
            return ProtoBuf.Serializer.Deserialize<T>(fs);
        }
    }
}
