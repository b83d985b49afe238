// Stand-in for the Asus push SDK's DataBuffer (CN.Asus.Push), the parcel that the CN binding
// code passes through its IAIDLInvoke calls.
namespace CN.Asus.Push
{
    public class DataBuffer : Java.Lang.Object
    {
    }
}
