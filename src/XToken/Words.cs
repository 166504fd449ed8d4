/*
 * Holds a word's Name, Replace text and Type, each empty by default.
 */
using System;

namespace XToken
{
    public class Words
    {
        public string Name = "";
        public string Replace = "";
        public string Type = "";
    }
}
