/*
 * Holds one machine's identifying details and gives them a fixed binary form. Serialize writes the
 * name, id, MAC, two versions, product type, three serials and MasterHWnd in that order, and
 * Deserialize reads them back in the same order into a new instance. That shared order is the byte
 * layout, so a change to one method must be made to the other as well. IP, SyncedOn, Id,
 * TableName, RunWithUI, the image and the zip values live only in memory and are not written to
 * the bytes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Windows.Forms;
using System.Reflection;

namespace TalnoVio
{
    public class MachineInfo
    {
        #region Fields
        /// <summary>
        /// No constructor sets this and Serialize/Deserialize skip it, so it stays 0 unless a
        /// caller assigns it.
        /// </summary>
        public int Id;

        private string _CMSerial;
        private string _IP;
        private string _MAC;
        private int _MID;
        private string _MachineName;
        private string _MachineSerial;
        private string _MasterVersion;
        private string _PendantSerial;
        private string _ProductType;
        private string _SlaveVersion;
        public DateTime _SyncedOn;

        private int _zipSize;
        private byte[] _zipData;
        private string _zipGuid;

        private BitmapImage _ImageData;
        public int MasterHWnd;
        private string _MachineNameShort;

        public bool RunWithUI;
        #endregion Fields

        #region Properties

        public string MachineName
        {
            get { return _MachineName; }
            set { _MachineName = value; }
        }

        /// <summary>
        /// The getter rebuilds the backing field from MachineName on every read, so a value given
        /// to the setter is replaced at the next get. Names over 20 characters are cut to the first
        /// 20 plus "...", so a 25-character name comes back as 23 characters. Names of 20 or fewer
        /// characters, and null, come back unchanged.
        /// </summary>
        public string MachineNameShort
        {
            get
            {
                _MachineNameShort = this.MachineName;
                if (_MachineName != null && _MachineName.Length > 20)
                {
                    _MachineNameShort = _MachineName.Substring(0, 20) + "...";
                }
                return _MachineNameShort;
            }
            set { _MachineNameShort = value; }
        }

        public int MachineId
        {
            get { return _MID; }
            set { _MID = value; }
        }

        public string MACAddress
        {
            get { return _MAC; }
            set { _MAC = value; }
        }

        public string IpAddress
        {
            get { return _IP; }
            set { _IP = value; }
        }

        public string MasterVersion
        {
            get { return _MasterVersion; }
            set { _MasterVersion = value; }
        }

        public string SlaveVersion
        {
            get { return _SlaveVersion; }
            set { _SlaveVersion = value; }
        }

        public string ProductType
        {
            get { return _ProductType; }
            set { _ProductType = value; }
        }

        public string MachineSerial
        {
            get { return _MachineSerial; }
            set { _MachineSerial = value; }
        }

        public string PendantSerial
        {
            get { return _PendantSerial; }
            set { _PendantSerial = value; }
        }

        public string CMSerial
        {
            get { return _CMSerial; }
            set { _CMSerial = value; }
        }

        public DateTime SyncedOn
        {
            get { return _SyncedOn; }
            set { _SyncedOn = value; }
        }

        public int GetMasterHwnd()
        {
            return this.MasterHWnd;
        }

        public void SetMasterHWng(int value)
        {
            this.MasterHWnd = value;
        }

        public BitmapImage ImageData
        {
            get { return _ImageData; }
            set { _ImageData = value; }
        }

        public BitmapImage GetImageData()
        {
            return ImageData;
        }

        public void SetImageData(BitmapImage value)
        {
            ImageData = value;
        }

        public int ZipSize
        {
            get { return _zipSize; }
            set { _zipSize = value; }
        }

        public byte[] ZipData
        {
            get { return _zipData; }
            // Enumerable.ToArray stores a new array, so later edits to the caller's array do not
            // reach this object. A null value throws ArgumentNullException.
            set { _zipData = value.ToArray(); }
        }
        public string ZipGuid
        {
            get { return _zipGuid; }
            set { _zipGuid = value; }
        }
        /// <summary>
        /// Defaults to "PCProgramming". Nothing in this class reads it, and it is not serialized.
        /// </summary>
        public string TableName = "PCProgramming";
        #endregion Properties

        /// <summary>
        /// Sets every serialized string to empty so that Serialize can run on a fresh instance.
        /// Deserialize relies on these defaults for any values it fails to read.
        /// </summary>
        public MachineInfo()
        {
            this.MachineName = "";
            this.MachineId = 0;
            this.MACAddress = "";
            this.MasterVersion = "";
            this.SlaveVersion = "";
            this.ProductType = "";
            this.MachineSerial = "";
            this.PendantSerial = "";
            this.CMSerial = "";
            this.MasterHWnd = 0;
        }

        /// <summary>
        /// Only MachineId and MACAddress are set here, and the other strings stay null.
        /// BinaryWriter.Write throws ArgumentNullException for a null string, so those strings must
        /// be assigned before Serialize is called.
        /// </summary>
        public MachineInfo(int mid, string mac)
        {
            this.MachineId = mid;
            this.MACAddress = mac;
        }

        public MachineInfo(
                string machineName,
                string description,
                int mid,
                string mac,
                string masterver,
                string slavever,
                string prodtype,
                string machineser,
                string pendantser,
                string cmserial,
                int masterhwnd
           )
        {
            this.MachineName = machineName;
            this.MachineId = mid;
            this.MACAddress = mac;
            this.MasterVersion = masterver;
            this.SlaveVersion = slavever;
            this.ProductType = prodtype;
            this.MachineSerial = machineser;
            this.PendantSerial = pendantser;
            this.CMSerial = cmserial;
            this.MasterHWnd = masterhwnd;
        }

        /// <summary>
        /// BinaryWriter writes each string with a 7-bit encoded length prefix and each int as four
        /// little-endian bytes. For example, an instance with eight empty strings and two zero ints
        /// yields 8 one-byte prefixes plus 8 int bytes, 16 bytes in all.
        /// </summary>
        public byte[] Serialize()
        {

            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(MachineName);
                writer.Write(MachineId);
                writer.Write(MACAddress);
                writer.Write(MasterVersion);
                writer.Write(SlaveVersion);
                writer.Write(ProductType);
                writer.Write(MachineSerial);
                writer.Write(PendantSerial);
                writer.Write(CMSerial);
                writer.Write(MasterHWnd);
                // ToArray copies the bytes out before the using blocks dispose the stream and
                // writer.
                return stream.ToArray();
            }
        }

        public static MachineInfo Deserialize(byte[] data)
        {
            var result = new MachineInfo();
            // The MemoryStream constructor or a Read call throws when data is null, truncated or
            // laid out differently. The catch then shows a blocking message box whose caption
            // carries this method's name. The method still returns result, holding the values read
            // so far and constructor defaults for the rest, so the caller never receives the
            // exception.
            try
            {
                using (var stream = new MemoryStream(data))
                using (var reader = new BinaryReader(stream))
                {
                    result.MachineName = reader.ReadString();
                    result.MachineId = reader.ReadInt32();
                    result.MACAddress = reader.ReadString();
                    result.MasterVersion = reader.ReadString();
                    result.SlaveVersion = reader.ReadString();
                    result.ProductType = reader.ReadString();
                    result.MachineSerial = reader.ReadString();
                    result.PendantSerial = reader.ReadString();
                    result.CMSerial = reader.ReadString();
                    // Any bytes after this last int are ignored.
                    result.MasterHWnd = reader.ReadInt32();
                }
            }
            catch (Exception oEx)
            {
                MessageBox.Show(oEx.Message, " Exception: " + MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }
    }
}
