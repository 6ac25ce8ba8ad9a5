/*
 * Pairs a certificate ID with stamp IDs; the list starts null.
 */
using System.Collections.Generic;
using BrimeTor.Util;

namespace BrimeTor.Util
{
    public class StampNode
    {
        public string CertID;
        public List<string> listStampID;
    }
}
