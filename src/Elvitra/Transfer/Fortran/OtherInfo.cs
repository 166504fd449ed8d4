/*
 * Holds the data records that the Fortran translator fills and reads. VarsInfo keeps each
 * identifier's type, array shape and declaration state. FunctionInfo maps an intrinsic to its C#
 * name, CodeInfo holds one buffered line, and LabelInfo records where a statement label sits in
 * the buffer.
 */
using System;

namespace Elvitra.Transfer.Fortran
{
    /// <summary>
    /// 变量的一些必需信息
    /// </summary>
    public class VarsInfo
    {
        /// <summary>
        /// The defaults describe a scalar that no type statement has typed yet. ArrayNumbers holds
        /// up to 20 dimensions as (lower, upper) strings, each "0" until set.
        /// </summary>
        public VarsInfo()
        {
            Name = "";
            Type = "";
            Array = "no";
            ArrayLength = 0;
            ArrayNumbers=new string[20,2];
            for(int i=0;i<20;i++)
            {
                ArrayNumbers[i,0] = "0";
                ArrayNumbers[i,1] = "0";
            }
            IsParams = false;
            Declared = false;
        }

        /// <summary>
        /// Copies field by field into a new ArrayNumbers, so changing the copy's bounds leaves the
        /// source untouched.
        /// </summary>
        public VarsInfo(VarsInfo vi)
        {
            Name = vi.Name;
            Type = vi.Type;
            Array = vi.Array;
            ArrayLength = vi.ArrayLength;
            ArrayNumbers = new string[20, 2];
            for (int i = 0; i < 20; i++)
            {
                ArrayNumbers[i, 0] = vi.ArrayNumbers[i,0];
                ArrayNumbers[i, 1] = vi.ArrayNumbers[i,1];
            }
            IsParams = vi.IsParams;
            Declared = vi.Declared;
        }
        /// <summary>
        /// 变量名称
        /// </summary>
        public string Name;
        /// <summary>
        /// 变量类型
        /// </summary>
        public string Type;
        /// <summary>
        /// 是否为数组,'yes','no'
        /// </summary>
        public string Array;
        /// <summary>
        /// 是数组时，数组维数
        /// </summary>
        public int ArrayLength;
        /// <summary>
        /// 数组范围
        /// </summary>
        public string[,] ArrayNumbers;
        /// <summary>
        /// 是否为函数参数
        /// </summary>
        public bool IsParams;
        /// <summary>
        /// 是否已经说明变量
        /// </summary>
        public bool Declared;
    }
    /// <summary>
    /// 函数的一些必需信息
    /// </summary>
    public class FunctionInfo
    {
        public FunctionInfo()
        {
            Name = "";
            ReplaceName = "";
        }
        /// <summary>
        /// 原函数名称
        /// </summary>
        public string Name;
        /// <summary>
        /// 替换函数名称
        /// </summary>
        public string ReplaceName;
    }
    /// <summary>
    /// Loop结构的一些必需信息
    /// </summary>
    public class LoopInfo
    {
        public LoopInfo()
        {
            Number = "";
            Name = "";
            Variable = "";
            Begin = "";
            End = "";
            Step = "";
        }

        public string Number;
        public string Name;
        public string Variable;
        public string Begin;
        public string End;
        public string Step;
    }
    /// <summary>
    /// 代码行的一些必需信息
    /// </summary>
    public class CodeInfo
    {
        /// <summary>
        /// Index is the buffer position and Label the statement label, 0 when there is none. Type
        /// is a CodeStyle value set for comment lines. Goto is the end label of a DO line, and
        /// LINES_SPLIT copies it to every piece of that line.
        /// </summary>
        public int Index;
        public int Label;
        public string Buffer;
        public int Type;
        public int Goto;
    }
    /// <summary>
    /// 标号行的一些必需信息
    /// </summary>
    public class LabelInfo
    {
        /// <summary>
        /// Index is the label number and Line the buffer position of its statement. -1 means no
        /// position yet, and the DO handlers edit only positive positions.
        /// </summary>
        public LabelInfo()
        {
            Index = 0;
            Loop = 0;
            Line = -1;
        }
        public int Index;
        public int Loop;
        public int Line;
        public string Statement;
    }


}
