// Stand-in for the Office core interop types (Microsoft.Office.Core), which ship with Office: only
// the tri-state values that TextTransfer calls.
namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0,
        msoCTrue = 1
    }
}
