/*
 * Declares three enums. WordType groups word kinds in bands of ten, with keywords and operations
 * in the teens and variables in the twenties. SpellOptions holds bit flags that combine with |.
 * PositionIndex names four sides.
 */
using System;

namespace Elvitra.Transfer
{
    public enum WordType
    {
        Undefined = 0,

        WordKeyword = 10,
        WordReserved = 11,
        WordInline = 12,
        WordFunction = 13,
        WordOperation = 19,

        VarDefine = 20,
        VarGlobal = 21,
        VarLocal = 22,
        VarLoop = 23,
        VarParas = 24,
    
        VarUndefined = 29
    }
    [Flags]
    public enum SpellOptions
    {
        FirstLetterOnly = 1, 
        TranslateUnknowWordToInterrogation = 2,
        EnableUnicodeLetter = 4,
        FirstLetterUpper = 16
    }

    public enum PositionIndex {TOP, BOTTOM, LEFT, RIGHT}
}
