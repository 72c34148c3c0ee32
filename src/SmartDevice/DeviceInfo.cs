/*
 * Reads the phone's manufacturer, model, revision, serial number and subscriber number through the
 * Windows CE telephony API (TAPI) when a DeviceInfo is constructed, and exposes them as read-only
 * strings. GetDeviceInfo initializes TAPI, negotiates a version for line device 0, opens that
 * line, and calls lineGetGeneralInfo twice: first to learn the needed buffer size, then to fill a
 * buffer of that size. Each string is then cut out of the buffer using the size and offset pairs
 * laid out as in LINEGENERALINFO. A failing step returns early after closing what was opened,
 * leaving every property null.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SmartDevice
{
	public class DeviceInfo 
	{
		/// <summary>
		/// Set only by GetDeviceInfo; stays null if the query fails or the device reports no such
		/// string.
		/// </summary>
		private string _manufacture;
		private string _model;
		private string _revision;
		private string _serialNumber;
		private string _subscriberID;
		
		#region Properties

		/// <summary>
		/// Gets the manufacture.
		/// </summary>
		/// <value>The manufacture.</value>
		public string Manufacture
		{
			get { return _manufacture; } 
		}
		/// <summary>
		/// Gets the model.
		/// </summary>
		/// <value>The model.</value>
		public string Model
		{
			get { return _model; } 
		}
		/// <summary>
		/// Gets the revision.
		/// </summary>
		/// <value>The revision.</value>
		public string Revision
		{
			get { return _revision; } 
		}
		/// <summary>
		/// Gets the serial number.
		/// </summary>
		/// <value>The serial number.</value>
		public string SerialNumber
		{
			get { return _serialNumber; }
		}
		/// <summary>
		/// Gets the subscriber ID.
		/// </summary>
		/// <value>The subscriber ID.</value>
		public string SubscriberID
		{
			get { return _subscriberID; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceInfo"/> class.
		/// </summary>
		public DeviceInfo()
		{
			// TAPI error codes are not surfaced to the caller; a nonzero result simply leaves the
			// properties null.
			GetDeviceInfo();
		}

		
		#region Private Methods

		/// <summary>
		/// Gets the device info.
		/// </summary>
		private void GetDeviceInfo()
		{
            IntPtr lineApp;
            Int32 iDevs;
            LINEINITIALIZEEXPARAMS lineInitEx;
            LINEEXTENSIONID extensionId;
            IntPtr hLine = IntPtr.Zero;
            int apiVersion;

            // Requested TAPI version 2.0, passed by reference so lineInitializeEx can change it.
            int nApiLowVersion = 0x00020000;
            

            lineInitEx = new LINEINITIALIZEEXPARAMS();
            // The struct tells TAPI its own size through dwTotalSize, which Marshal.SizeOf
            // computes from the managed layout.
            lineInitEx.dwTotalSize = (uint)Marshal.SizeOf(lineInitEx);
            lineInitEx.dwNeededSize = lineInitEx.dwTotalSize;
            lineInitEx.dwUsedSize = lineInitEx.dwUsedSize;
            lineInitEx.dwOptions = 0x00000002;
            lineInitEx.hEvent = IntPtr.Zero;
            lineInitEx.hCompletionPort = IntPtr.Zero;



            int i = NativeTapi.lineInitializeEx( out lineApp,
                IntPtr.Zero, IntPtr.Zero, null,
                out iDevs, ref nApiLowVersion, ref lineInitEx);

            // Nothing has been opened if initialization fails, so there is nothing to shut down
            // yet.
            if (i != 0) return;


            // Asks for a version between 1.4 and 2.0 for line device 0; the agreed apiVersion is
            // the one lineOpen must use.
            i = NativeTapi.lineNegotiateAPIVersion(lineApp,
                0, 0x00010004, 0x00020000, out apiVersion,
                out extensionId);

            if (i != 0)
            {
                NativeTapi.lineShutdown(lineApp);
                return;
            }
            // Opens device 0, the same device just negotiated; from here on every exit must call
            // lineClose before lineShutdown.
            i = NativeTapi.lineOpen(lineApp,
                0, out hLine, apiVersion, 0,
                IntPtr.Zero, 0x00000002, 4 /* LINEMEDIAMODE_INTERACTIVEVOICE */, IntPtr.Zero);

            if (i != 0)
            {
                NativeTapi.lineShutdown(lineApp);
                return;
            }
            // you can get two struct eg: LINEGENERALINFO


            int nSize = Marshal.SizeOf(typeof(LINEGENERALINFO));//获取结构内存实际大小
            // The first buffer is just large enough for the fixed LINEGENERALINFO fields (13 Int32
            // values, 52 bytes), with dwTotalSize written into its first 4 bytes in the machine's
            // byte order so TAPI knows how much it may fill.
            byte[] bytes = new byte[nSize];
            byte[] bSize = BitConverter.GetBytes(nSize);//获取内存字节型数组
            for (int index = 0; index < bSize.Length; index++)
            {
                bytes[index] = bSize[index];
            }
           i = NativeTapi.lineGetGeneralInfo(hLine, bytes);  //第一次调用获得实际内存大小

            // A failed first call leaves no needed size to size the second buffer by.
            if (i != 0)
            {
                NativeTapi.lineClose(hLine);
                NativeTapi.lineShutdown(lineApp);
                return;
            }

            // dwNeededSize sits at offset 4, right after dwTotalSize, and gives the full size
            // including the variable-length strings; the second buffer is allocated at that size
            // and its dwTotalSize is set the same way.
            int ResSize = BitConverter.ToInt32(bytes, 4);//从返回的内存中获取实际内存大小
            bytes = new byte[ResSize];
            bSize = BitConverter.GetBytes(ResSize);
            for (int index = 0; index < bSize.Length; index++)
            {
                bytes[index] = bSize[index];
            }
            i = NativeTapi.lineGetGeneralInfo(hLine, bytes);  //第二次调用获取内存


            if (i != 0)
            {
                NativeTapi.lineClose(hLine);
                NativeTapi.lineShutdown(lineApp);
                return;
            }

            int _bufferSize,bufferStart;

            //Manufacture
            _bufferSize = BitConverter.ToInt32(bytes, 12);
            // Each string has a size field followed by an offset field, in 8-byte steps starting
            // at offset 12 for the manufacturer, matching the LINEGENERALINFO field order; offsets
            // count from the start of the buffer.
            bufferStart = BitConverter.ToInt32(bytes, 16);
            // A zero size or offset means the string is absent, and the field keeps its null.
            if (_bufferSize > 0 && bufferStart > 0)
            {
                // The text is UTF-16, so the size is in bytes: e.g. size 20 at offset 52 yields 10
                // characters, and everything from the first NUL on is then dropped.
                _manufacture = Encoding.Unicode.GetString(bytes,bufferStart,_bufferSize);
                _manufacture = _manufacture.Substring(0, _manufacture.IndexOf('\0'));
            }

            //Model
            _bufferSize = BitConverter.ToInt32(bytes, 20);
            bufferStart = BitConverter.ToInt32(bytes, 24);
            if (_bufferSize > 0 && bufferStart > 0)
            {
                _model = Encoding.Unicode.GetString(bytes,bufferStart,_bufferSize);
                _model = _model.Substring(0, _model.IndexOf('\0'));
            }

            //Revision
            _bufferSize = BitConverter.ToInt32(bytes, 28);
            bufferStart = BitConverter.ToInt32(bytes, 32);
            if (_bufferSize > 0 && bufferStart > 0)
            {
                _revision = Encoding.Unicode.GetString(bytes,bufferStart,_bufferSize);
                _revision = _revision.Substring(0, _revision.IndexOf('\0'));
            }

            //Serial Number
            _bufferSize = BitConverter.ToInt32(bytes, 36);
            bufferStart = BitConverter.ToInt32(bytes, 40);
            if (_bufferSize > 0 && bufferStart > 0)
            {
                _serialNumber = Encoding.Unicode.GetString(bytes, bufferStart, _bufferSize);
                _serialNumber = _serialNumber.Substring(0, _serialNumber.IndexOf('\0'));
            }

            //Subscriber ID
            _bufferSize = BitConverter.ToInt32(bytes, 44);
            bufferStart = BitConverter.ToInt32(bytes, 48);
            if (_bufferSize > 0 && bufferStart > 0)
            {
                _subscriberID = Encoding.Unicode.GetString(bytes, bufferStart, _bufferSize);
                _subscriberID = _subscriberID.Substring(0, _subscriberID.IndexOf('\0'));
            }

            // Normal exit closes the line before shutting down the TAPI instance, the same order
            // as the error paths.
            NativeTapi.lineClose(hLine);
            NativeTapi.lineShutdown(lineApp);
		}

		#endregion

		#region Native Functions
		private class NativeTapi
		{
            [DllImport("coredll")]
            public static extern int lineClose(IntPtr hLine);       
		
            /// <summary>
            /// Takes a raw byte buffer rather than LINEGENERALINFO so the variable-length strings
            /// after the fixed fields can be read by offset.
            /// </summary>
            [DllImport("cellcore")]
            public static extern int lineGetGeneralInfo(IntPtr hLine, byte[] bytes);
            
            [DllImport("coredll")]
            public static extern int lineGetAddressCaps(IntPtr hLineApp,
                Int32 dwDeviceID, int dwAddressID, int dwAPIVersion,
                int dwExtVersion, byte[] lpAddressCaps);

            [DllImport("coredll")]
            public static extern int lineInitializeEx(out IntPtr lpm_hLineApp,
                IntPtr hInstance, IntPtr lpfnCallback,
                String lpszFriendlyAppName, out Int32 lpdwNumDevs,
                ref int lpdwAPIVersion,
                ref LINEINITIALIZEEXPARAMS lpLineInitializeExParams);

            [DllImport("coredll")]
            public static extern int lineNegotiateAPIVersion(IntPtr m_hLineApp,
                int dwDeviceID, int dwAPILowVersion,
                int dwAPIHighVersion, out int lpdwAPIVersion,
                out LINEEXTENSIONID lpExtensionID);

            [DllImport("coredll")]
            public static extern int lineOpen(IntPtr m_hLineApp, Int32 dwDeviceID,
                out IntPtr lphLine, int dwAPIVersion, int dwExtVersion,
                IntPtr dwCallbackInstance, int dwPrivileges,
                int dwMediaModes, IntPtr lpCallParams);

            [DllImport("coredll")]
            public static extern int lineShutdown(IntPtr m_hLineApp);

		}

		
		private struct LINEINITIALIZEEXPARAMS 
		{
            public uint dwTotalSize;
            public uint dwNeededSize;
            public uint dwUsedSize;
            public uint dwOptions;
            public IntPtr hEvent;
            public IntPtr hCompletionPort;
            public uint dwCompletionKey;
		}

		private struct LINEEXTENSIONID 
		{
            public IntPtr dwExtensionID0;
            public IntPtr dwExtensionID1;
            public IntPtr dwExtensionID2;
            public IntPtr dwExtensionID3;
		}

		/// <summary>
		/// Never passed to native code; only its Marshal.SizeOf is used, and its field order
		/// mirrors the offsets read in GetDeviceInfo.
		/// </summary>
		private struct LINEGENERALINFO 
		{
            public Int32 dwTotalSize;
            public Int32 dwNeededSize;
            public Int32 dwUsedSize;
            public Int32 dwManufacturerSize;
            public Int32 dwManufacturerOffset;
            public Int32 dwModelSize;
            public Int32 dwModelOffset;
            public Int32 dwRevisionSize;
            public Int32 dwRevisionOffset;
            public Int32 dwSerialNumberSize;
            public Int32 dwSerialNumberOffset;
            public Int32 dwSubscriberNumberSize;
            public Int32 dwSubscriberNumberOffset;
		}
		#endregion
	}

}
