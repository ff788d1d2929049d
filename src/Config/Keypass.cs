/*
 * Protobuf-net contracts for a word trie: each layer lists keys, and each key marks whether a word
 * may end there and links to the next layer.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Keypass
{
    //屏蔽词字典树的一层
    [ProtoContract]
    public class Keypass
    {
        [ProtoMember(1)]
        public List<Key> keys = new List<Key>();
    }

    [ProtoContract]
    public class Key
    {
        [ProtoMember(1)]
        public string key;
        [ProtoMember(2)]
        public bool is_end;
        [ProtoMember(3)]
        public Keypass next_layer;
    }
}
