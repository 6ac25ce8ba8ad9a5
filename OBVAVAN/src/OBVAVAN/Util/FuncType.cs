namespace OBVAVAN.Util
{
    /// <summary>
    /// 服务请求的功能类型，对应PdfSigner.GetObjectFromJson解析的请求格式
    /// </summary>
    public enum FuncType
    {
        /// <summary>
        /// Values run upward from 1, and each one is the mode number switched on in
        /// PdfSigner.GetObjectFromJson, so inserting a member renumbers every later mode.
        /// </summary>
        OpenFile = 1,
        GetStampList,
        PdfSigned,
        StampTime,
        RemoveSignature,
        VerifySign,
        FileSave,
        AutoRemoveStamp,
        AddWaterMask,
        AddQRCode,
        UpLoadFile,
        DownLoadFile,
        GetSignValue,
        GetCertInfo,
        GetQRCodeImage,
        CreateStamp,
        SetStampList,
        StampSetup
    }
}
