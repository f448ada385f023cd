namespace XIO
{
	[System.Diagnostics.DebuggerStepThrough]
	unsafe public sealed class DeviceStream : XSTREAM64
	{
		/// <summary>
		/// Opens a raw disk (or a disk image) by its path, in whole sectors.
		/// </summary>
		public DeviceStream(string DeviceName, XIOFlags Flags)
		{
			ioHandle = (global::XSTREAMBASE*)Module1.OpenDeviceStream(DeviceName, Flags);
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Reopen([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool Writable)
		{
			global::XSTREAMBASE* io = ioHandle;
			return io != null ? Module1.OpenDeviceHandleMode((global::DeviceStream*)io, Writable) : false;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool Reopen()
		{
			global::XSTREAMBASE* io = ioHandle;
			return io != null ? Module1.OpenDeviceHandleDefault((global::DeviceStream*)io) : false;
		}

		/// <summary>
		/// For devices the name pointer sits in the 14th 32-bit slot of the native object and points
		/// to narrow text, the path that CreateFileA opens.
		/// </summary>
		public string Name
		{
			get
			{
				global::XSTREAMBASE* io = ioHandle;
				if (io != null)
				{
					unsafe
					{
						return new string((sbyte*)(*((uint*)io + 13)));
					}
				}
				else return null;
			}
		}

		/// <summary>
		/// Returns 0 when there is no native stream.
		/// </summary>
		public uint SectorSize
		{
			get
			{
				global::XSTREAMBASE* io = ioHandle;
				return io != null ? Module1.GetSectorSize((global::DeviceStream*)io) : (uint)0;
			}
		}
	}
}
