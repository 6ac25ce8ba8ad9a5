using System;

using iTextSharp;
using iTextSharp.text.pdf;

using BrimeTor.Global;

namespace BrimeTor.Verifier
{
    /// <summary>
    /// Factory of IVerifier
    /// </summary>
    class VerifierFactory
    {
        /// <summary>
        /// Create the instance of IVerifier
        /// </summary>
        /// <param name="stampType"></param>
        /// <param name="oPdfReader"></param>
        /// <param name="fieldname"></param>
        /// <param name="af"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IVerifier NewInstance(string stampType
            , PdfReader oPdfReader
            , string fieldname
            , AcroFields af)
        {

            //gm
            if (stampType.Equals(GlobalValue.SES_GM))
                return new GMVerify(oPdfReader, fieldname, af);
            else if (stampType.Equals(GlobalValue.SES_GB) || stampType.Equals(GlobalValue.SES_FM))
                return new GBVerify(oPdfReader, fieldname, af);
            else if (stampType == GlobalValue.SES_GM2)
                return new GMVerify(oPdfReader, fieldname, af);
            else
                return new PKCS7Verifier(oPdfReader, fieldname, af);
        }
    }
}
