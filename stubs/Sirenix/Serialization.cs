// Stand-in for Odin Serializer (Sirenix.Serialization): only the namespace is used by the code;
// this marker attribute does nothing at run time.
using System;

namespace Sirenix.Serialization
{
    public class OdinSerializeAttribute : Attribute
    {
    }
}
