using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrimeTor.Signer;
using BrimeTor.Token;
using BrimeTor.UI.Dialog;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Util;
using Enterprise.Tests.TestData;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;
using Xunit.Abstractions;

namespace Enterprise.Tests
{
    public class ITextSharpLayerTests
    {
        readonly ITestOutputHelper output;
        public ITextSharpLayerTests(ITestOutputHelper output) { this.output = output; }

        /// <summary>Two A4 pages; page 2 carries the keyword at (150, 400) in 14 pt.</summary>
        static byte[] MakePdf()
        {
            var ms = new MemoryStream();
            var doc = new Document(PageSize.A4);
            PdfWriter w = PdfWriter.GetInstance(doc, ms);
            doc.Open();
            BaseFont bf = BaseFont.CreateFont("STSong-Light", "UniGB-UCS2-H", BaseFont.NOT_EMBEDDED);
            PdfContentByte cb = w.DirectContent;
            cb.BeginText(); cb.SetFontAndSize(bf, 12); cb.SetTextMatrix(100, 700); cb.ShowText("First page"); cb.EndText();
            doc.NewPage();
            cb.BeginText(); cb.SetFontAndSize(bf, 14); cb.SetTextMatrix(150, 400); cb.ShowText("甲方签章处"); cb.EndText();
            doc.Close();
            return ms.ToArray();
        }

        static readonly Type SignerType = typeof(KeyWordUtil).Assembly.GetType("BrimeTor.Signer.PDFSigner");

        /// <summary>Calls a static method of the reader's PDFSigner (an internal class).</summary>
        static object Signer(string method, params object[] args) =>
            SignerType.GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                .Single(m => m.Name == method && m.GetParameters().Length == args.Length
                    && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(args.Select(a => a.GetType()), new Assignable()))
                .Invoke(null, args);

        class Assignable : IEqualityComparer<Type>
        {
            public bool Equals(Type p, Type a) => p.IsAssignableFrom(a);
            public int GetHashCode(Type t) => 0;
        }

        [Fact]
        public void Probe()
        {
            string root = TestEnvironment.Root;
            string token = TestTokenMaker.Make(TestEnvironment.NewFolder("itext-token"));
            AppPreferences.Instance.SoftTokenFolder = token;
            bool login = TokenReader.LoginIn(TestTokenMaker.DefaultPin);
            var stamp = new OBVAVANStamp("TESTSEAL", "Test Seal", 40, 40, TestTokenMaker.StampImage(), DateTime.Now.AddDays(-1), DateTime.Now.AddYears(1));
            UserInfo.CurrentStamp = stamp;
            StampPDU a = (StampPDU)Signer("GenerateStampPDU", stamp, 1);
            StampPDU b = (StampPDU)Signer("GenerateStampPDU", stamp, 2);
            BookContainer.DocumentPDU.StampPDU = a;
            BookContainer.DocumentPDU.ListStampPDU = new List<StampPDU> { a, b };
            SignerType.GetProperty("IsLock").SetValue(null, false);
            var ms = new MemoryStream();
            bool ok = (bool)Signer("SignLocationStamp", new PdfReader(MakePdf()), TestTokenMaker.DefaultPin, ms);
            byte[] signed = ms.ToArray();
            output.WriteLine("signed " + ok + " " + signed.Length);
            File.WriteAllBytes("/tmp/itl_loc.pdf", signed);
            var list = iTextSharpUtil.GetVerifySignObjectFromPDF(signed, "");
            foreach (var v in list) output.WriteLine(v.FieldName + " valid=" + v.IsValid + " tamper=" + v.IsTamper + " " + v.Reason);
            var r = new PdfReader(signed);
            output.WriteLine("sigs " + string.Join(",", r.AcroFields.GetSignatureNames()) + " blanks " + string.Join(",", r.AcroFields.GetBlankSignatureNames()));
            Assert.True(false);
        }
    }
}
