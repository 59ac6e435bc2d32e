using System;
using UnityEngine;

namespace AssemblyCSharp
{
    public class StringRTLReverser
    {
        public StringRTLReverser()
        {
        }

        public static string ReverseIt(string inputStr)
        {
            string str = inputStr;
            string str2 = string.Empty;
            string str3 = "\n\r";
            string str4 = "0123456789./:-ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
            string str5 = string.Empty;
            string str6 = string.Empty;
            int length = inputStr.Length;
            for (int i = 0; i < length; i++)
            {
                if (str3.IndexOf(inputStr[i]) >= 0)
                {
                    if (str6 != string.Empty)
                    {
                        str2 = str6 + str2;
                        str6 = string.Empty;
                    }
                    str2 = str2 + str[i];
                }
                else
                {
                    if (str4.IndexOf(str[i]) >= 0)
                    {
                        str6 = str6 + str[i];
                    }
                    else
                    {
                        if (str6 != string.Empty)
                        {
                            str2 = str6 + str2;
                            str6 = string.Empty;
                        }
                        str2 = str[i] + str2;
                    }
                }
                if (str3.IndexOf(str[i]) >= 0)
                {
                    str5 = str5 + str2;
                    str2 = string.Empty;
                }
            }
            if (str6 != string.Empty)
            {
                str2 = str6 + str2;
                str6 = string.Empty;
            }
            return (str5 + str2);
        }
    }
}
