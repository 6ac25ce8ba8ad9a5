namespace BrimeTor.Action
{
    /// <summary>
    /// Codes of the failures in reading stamps and signing with a token; they are passed to
    /// LocalException, which looks up their text in the error-code table.
    /// </summary>
    public static class StamperAction
    {
        public enum ActionCode
        {
            /// <summary>
            /// 签章客户端未安装
            /// </summary>
            CLIENTINSTALL = 9001,
            /// <summary>
            /// 签章客户端未启动
            /// </summary>
            CLIENTSTARTUP = 9002,
            /// <summary>
            /// 读取印章失败
            /// </summary>
            READ_STAMP_FAILED = 9003,
            /// <summary>
            /// 电子印章参数无效
            /// </summary>
            ES_INVALID_PARAMETER = 9004,
            /// <summary>
            /// 电子印章数据为空
            /// </summary>
            ES_NULL_EXCEPTION = 9005,
            /// <summary>
            /// 电子签章签名无效
            /// </summary>
            ES_INVALID_SIGATURE = 9006,
            /// <summary>
            /// 没有插入USBKey
            /// </summary>
            USB_NULL = 9007,
            /// <summary>
            /// PKCS7中找不到签名值
            /// </summary>
            PKCS7_SIGN_NOT_FOUND = 9008,
            /// <summary>
            /// PKCS7中找不到摘要值
            /// </summary>
            PKCS7_HASH_NOT_FOUND = 9009,
            /// <summary>
            /// 验证参数无效
            /// </summary>
            VES_INVALID_PARAMETER = 9010,
            /// <summary>
            /// 验证签名无效
            /// </summary>
            VES_INVALID_SIGATURE = 9011,
            /// <summary>
            /// 下载的PFX印章数据为空
            /// </summary>
            PFX_SM_DOWNLOAD_NULL = 9012,
            /// <summary>
            /// 下载PFX印章数据出错
            /// </summary>
            PFX_SM_DOWNLOAD_EXCEPTION = 9013,
            /// <summary>
            /// 印章服务调用出错
            /// </summary>
            WEBSERVICEERROR = 9014,
            /// <summary>
            /// 云印章签名失败
            /// </summary>
            CLOUD_STAMPER_SIGN_FAILED = 9015
        }
    }
}
