/*
 * Declares the CodeStyle enum, with Undefined as its zero default.
 */
namespace Elvitra.Transfer.Fortran
{
    public enum CodeStyle
    {
        GlobalComment = 9,
        Comment = 8,
        Undefined = 0
    }
}
