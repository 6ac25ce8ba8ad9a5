/*
 * Mutable data holder with a page number, float X/Y, integer x/y padding and an imgBase64 string.
 */
using System;
using System.Runtime.CompilerServices;

namespace BrimeTor.Util.Test
{
    public class SignFieldInfo
    {
        public int PageNum;
        public float X, Y;
        public int xPadding, yPadding;
        public String imgBase64;


        [MethodImpl(MethodImplOptions.NoInlining)]
        public SignFieldInfo()
        {

        }

    }
}
