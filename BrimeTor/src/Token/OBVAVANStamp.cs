using Newtonsoft.Json;
using System;
using System.Drawing;

namespace BrimeTor.Token
{
    /// <summary>
    /// One e-seal record: id, name, picture, size in millimetres, validity period and the undecoded
    /// seal data (<see cref="RawData"/>) that is handed to the signers.
    /// </summary>
    public class OBVAVANStamp
    {
        /// <summary>
        /// Stamp kinds of the signing actions (used as switch labels).
        /// </summary>
        public static class StampTypeEnum
        {
            public const string StampType_SignatureOnce = "SignatureOnce";

            public const string StampType_SignatureMany = "SignatureMany";

            public const string StampType_SignatureYmz = "SignatureYmz";
        }

        /// <summary>
        /// Seal formats given to the constructor by the CA seal decoders.
        /// </summary>
        public static class StampTypes
        {
            public const string sztype_pic = "sztype_pic";
        }

        /// <summary>
        /// Used by the JSON reader (the tray receives the stamp list from the service as JSON).
        /// </summary>
        [JsonConstructor]
        private OBVAVANStamp()
        {
        }

        /// <summary>
        /// A stamp read from a seal (USB key, seal file or CA seal data).
        /// </summary>
        /// <param name="id">stamp id</param>
        /// <param name="startTime">start of validity</param>
        /// <param name="endTime">end of validity</param>
        /// <param name="image">the decoded picture (not kept; the record keeps the picture bytes)</param>
        /// <param name="imageBinary">picture bytes</param>
        /// <param name="width">width in mm</param>
        /// <param name="height">height in mm</param>
        /// <param name="name">stamp name</param>
        /// <param name="code">stamp code (not kept)</param>
        /// <param name="sealFormat">format of the seal data (not kept)</param>
        /// <param name="rawData">undecoded seal data</param>
        public OBVAVANStamp(string id, DateTime startTime, DateTime endTime, Image image, byte[] imageBinary,
            float width, float height, string name, string code, string sealFormat, byte[] rawData)
            : this(id, name, width, height, imageBinary, startTime, endTime)
        {
            RawData = rawData;
        }

        /// <summary>
        /// A stamp made from a picture (certificate, text, time, QR code and cloud stamps).
        /// </summary>
        public OBVAVANStamp(string id, string name, float width, float height, byte[] imageBinary,
            DateTime startTime, DateTime endTime)
        {
            ID = id;
            Name = name;
            Width = width;
            Height = height;
            DefaultWidth = width;
            DefaultHeight = height;
            ImageBinary = imageBinary;
            StartTime = startTime;
            EndTime = endTime;
        }

        public string ID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Width in mm.
        /// </summary>
        public float Width { get; set; }

        /// <summary>
        /// Height in mm.
        /// </summary>
        public float Height { get; set; }

        /// <summary>
        /// Width in mm at construction.
        /// </summary>
        public float DefaultWidth { get; set; }

        /// <summary>
        /// Height in mm at construction.
        /// </summary>
        public float DefaultHeight { get; set; }

        public byte[] ImageBinary { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>
        /// Where the stamp came from.
        /// </summary>
        public string Source { get; set; }

        public string VersionType { get; set; }

        /// <summary>
        /// The undecoded seal data.
        /// </summary>
        public byte[] RawData { get; set; }

        public string SealCertId { get; set; }

        public int RotaDegree { get; set; }

        /// <summary>
        /// The alpha last applied to <see cref="ImageBinary"/>.
        /// </summary>
        public float Alpha { get; set; }

        /// <summary>
        /// Result code of the seal check done when the seal was decoded.
        /// </summary>
        public int CheckSeSeal { get; set; }

        /// <summary>
        /// The stamp is listed by its name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
