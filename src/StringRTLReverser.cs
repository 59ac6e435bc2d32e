/*
 * Reorders a string for right-to-left display. Within each line, characters come out in reverse
 * order, except that runs of digits, Latin letters and . / : - keep their own order as a block.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
    public class StringRTLReverser
    {
        public StringRTLReverser()
        {
        }

        /// <summary>
        /// run collects consecutive left-to-right characters and is prepended to line as one block
        /// when any other character arrives; each other character is then prepended alone. For
        /// example, "ab c" becomes "c ab".
        /// </summary>
        public static string ReverseIt(string inputStr)
        {
            string line = string.Empty;
            string lineBreaks = "\n\r";
            string leftToRight = "0123456789./:-ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
            string result = string.Empty;
            string run = string.Empty;
            // A null inputStr throws NullReferenceException here.
            int length = inputStr.Length;
            for (int i = 0; i < length; i++)
            {
                // A line break first flushes the pending run and is then appended after the
                // reversed line, so it stays at the end of its line; the check below moves the
                // finished line into result.
                if (lineBreaks.IndexOf(inputStr[i]) >= 0)
                {
                    if (run != string.Empty)
                    {
                        line = run + line;
                        run = string.Empty;
                    }
                    line = line + inputStr[i];
                }
                else
                {
                    if (leftToRight.IndexOf(inputStr[i]) >= 0)
                    {
                        run = run + inputStr[i];
                    }
                    else
                    {
                        if (run != string.Empty)
                        {
                            line = run + line;
                            run = string.Empty;
                        }
                        line = inputStr[i] + line;
                    }
                }
                if (lineBreaks.IndexOf(inputStr[i]) >= 0)
                {
                    result = result + line;
                    line = string.Empty;
                }
            }
            // Flushes a run still open at the end of the input, since the loop flushes only on a
            // line break or a character outside leftToRight.
            if (run != string.Empty)
            {
                line = run + line;
                run = string.Empty;
            }
            return (result + line);
        }
    }
}
