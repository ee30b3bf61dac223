/*
 * Reads and sets the mute switch on the speaker destination line of mixer device 0, using the
 * Windows multimedia mixer functions in winmm.dll. The public getMute and setMute each open the
 * mixer, call getMuteControl, then close the handle. getMuteControl finds the line by component
 * type, looks up its mute control by type, and reads the control's current boolean value. setMute
 * then hands the found control to setMuteControl, which writes 1 or 0. The nested structs follow
 * the mmsystem.h layouts, and each native call exchanges data through a CoTaskMem buffer that is
 * freed right after the call.
 */
using System;
using System.Runtime.InteropServices;

namespace MultimediaAPI {

	public static class MuteApi {

		private const int MMSYSERR_NOERROR = 0;
		private const int MAXPNAMELEN = 32;

		// mmsystem.h
		private const int MIXER_LONG_NAME_CHARS = 64;
		private const int MIXER_SHORT_NAME_CHARS = 16;

		/// <summary>
		/// Flag values for the fdw arguments; they tell each mixer call whether it identifies the
		/// line or control by component type, by control type, or by value.
		/// </summary>
		private const int MIXER_GETLINEINFOF_COMPONENTTYPE = 0x3;
		private const int MIXER_GETCONTROLDETAILSF_VALUE = 0x0;
		private const int MIXER_GETLINECONTROLSF_ONEBYTYPE = 0x2;
		private const int MIXER_SETCONTROLDETAILSF_VALUE = 0x0;

		private const int MIXERLINE_COMPONENTTYPE_DST_FIRST = 0x0;
		private const int MIXERLINE_COMPONENTTYPE_SRC_FIRST = 0x1000;
		/// <summary>
		/// Speakers works out to 0 + 4 = 4, and microphone to 0x1000 + 3 = 0x1003.
		/// </summary>
		private const int MIXERLINE_COMPONENTTYPE_DST_SPEAKERS = MIXERLINE_COMPONENTTYPE_DST_FIRST + 4;
		private const int MIXERLINE_COMPONENTTYPE_SRC_MICROPHONE = MIXERLINE_COMPONENTTYPE_SRC_FIRST + 3;
		private const int MIXERLINE_COMPONENTTYPE_SRC_LINE = MIXERLINE_COMPONENTTYPE_SRC_FIRST + 2;
		private const int MIXERCONTROL_CT_CLASS_FADER = 0x50000000;
		private const int MIXERCONTROL_CT_UNITS_UNSIGNED = 0x30000;

		private const int MIXERCONTROL_CT_CLASS_SWITCH = 0x20000000;
		private const int MIXERCONTROL_CT_SC_SWITCH_BOOLEAN = 0x00000000;
		private const int MIXERCONTROL_CT_UNITS_BOOLEAN = 0x10000;
		/// <summary>
		/// Fader is 0x50000000 | 0x30000 = 0x50030000, so volume is 0x50030001.
		/// </summary>
		private const int MIXERCONTROL_CONTROLTYPE_FADER = (MIXERCONTROL_CT_CLASS_FADER | MIXERCONTROL_CT_UNITS_UNSIGNED);
		private const int MIXERCONTROL_CONTROLTYPE_VOLUME = (MIXERCONTROL_CONTROLTYPE_FADER + 1);

		/// <summary>
		/// Boolean is 0x20000000 | 0 | 0x10000 = 0x20010000, so mute is 0x20010002; this is the
		/// type passed to the control lookup.
		/// </summary>
		private const int MIXERCONTROL_CONTROLTYPE_BOOLEAN = (MIXERCONTROL_CT_CLASS_SWITCH | MIXERCONTROL_CT_SC_SWITCH_BOOLEAN | MIXERCONTROL_CT_UNITS_BOOLEAN);
		private const int MIXERCONTROL_CONTROLTYPE_MUTE = (MIXERCONTROL_CONTROLTYPE_BOOLEAN + 2);

		[DllImport("winmm.dll", CharSet = CharSet.Ansi)]
		private static extern int mixerClose(IntPtr hmx);

		[DllImport("winmm.dll", CharSet = CharSet.Ansi)]
		private static extern int mixerGetControlDetailsA(IntPtr hmxobj, ref MIXERCONTROLDETAILS pmxcd, int fdwDetails);

		[DllImport("winmm.dll", CharSet = CharSet.Ansi)]
		private static extern int mixerGetID(IntPtr hmxobj, out int pumxID, int fdwId);

		[DllImport("winmm.dll", CharSet = CharSet.Ansi)]
		private static extern int mixerGetLineControlsA(IntPtr hmxobj, ref MIXERLINECONTROLS pmxlc, int fdwControls);

		[DllImport("winmm.dll", CharSet = CharSet.Ansi)]
		private static extern int mixerGetLineInfoA(IntPtr hmxobj, ref MIXERLINE pmxl, int fdwInfo);

		[DllImport("winmm.dll", CharSet = CharSet.Ansi)]
		private static extern int mixerGetNumDevs();

		[DllImport("winmm.dll", CharSet = CharSet.Ansi)]
		private static extern int mixerMessage(IntPtr hmx, int uMsg, IntPtr dwParam1, IntPtr dwParam2);

		[DllImport("winmm.dll", CharSet = CharSet.Ansi)]
		private static extern int mixerOpen(out IntPtr phmx, int uMxId, IntPtr dwCallback, IntPtr dwInstance, int fdwOpen);

		[DllImport("winmm.dll", CharSet = CharSet.Ansi)]
		private static extern int mixerSetControlDetails(IntPtr hmxobj, ref MIXERCONTROLDETAILS pmxcd, int fdwDetails);

		// mmsystem.h
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		internal struct MIXERCONTROL {

			/// <summary>
			/// Field order and sizes must match the native struct, because PtrToStructure copies
			/// raw bytes into these fields in sequence.
			/// </summary>
			internal int cbStruct;
			internal int dwControlID;
			internal int dwControlType;
			internal int fdwControl;
			internal int cMultipleItems;
			/// <summary>
			/// ByValTStr with SizeConst marshals the name as a fixed inline ANSI buffer of 16
			/// bytes, not as a pointer.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = MIXER_SHORT_NAME_CHARS)]
			internal string szShortName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = MIXER_LONG_NAME_CHARS)]
			internal string szName;
			internal int lMinimum;
			internal int lMaximum;
			[MarshalAs(UnmanagedType.U4)]
			internal int reserved;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		internal struct MIXERCONTROLDETAILS {

			internal int cbStruct;
			internal int dwControlID;
			internal int cChannels;
			/// <summary>
			/// Left at zero in both calls, since only one uniform value is read or written.
			/// </summary>
			internal IntPtr item;
			internal int cbDetails;
			/// <summary>
			/// Points to a caller-allocated buffer of cbDetails bytes that receives or supplies the
			/// control value.
			/// </summary>
			internal IntPtr paDetails;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		internal struct MIXERCONTROLDETAILS_BOOLEAN {
			internal int dwValue;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		internal struct MIXERLINE {

			internal int cbStruct;
			internal int dwDestination;
			internal int dwSource;
			internal int dwLineID;
			internal int fdwLine;
			/// <summary>
			/// Pointer-sized, so the marshalled size of MIXERLINE, and the cbStruct taken from it,
			/// differs between 32-bit and 64-bit processes.
			/// </summary>
			internal IntPtr dwUser;
			internal int dwComponentType;
			internal int cChannels;
			internal int cConnections;
			internal int cControls;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = MIXER_SHORT_NAME_CHARS)]
			internal string szShortName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = MIXER_LONG_NAME_CHARS)]
			internal string szName;
			internal int dwType;
			internal int dwDeviceID;
			internal int wMid;
			internal int wPid;
			internal int vDriverVersion;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAXPNAMELEN)]
			internal string szPname;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		internal struct MIXERLINECONTROLS {

			internal int cbStruct;
			internal int dwLineID;
			internal int dwControl;
			internal int cControls;
			internal int cbmxctrl;
			/// <summary>
			/// Receives cControls entries of cbmxctrl bytes each; the caller must allocate it
			/// before the call and free it afterwards.
			/// </summary>
			internal IntPtr pamxctrl;
		}

		/// <summary>
		/// Returns true only when both the line and its control were found. mxc holds the control
		/// only in that case, and vCurrentMute is set only when the value read also succeeds.
		/// </summary>
		private static bool getMuteControl(IntPtr hmixer, int componentType, int ctrlType, out MIXERCONTROL mxc, out int vCurrentMute) {
			MIXERLINECONTROLS mxlc = new MIXERLINECONTROLS();
			MIXERLINE mxl = new MIXERLINE();
			MIXERCONTROLDETAILS mxcd = new MIXERCONTROLDETAILS();
			MIXERCONTROLDETAILS_BOOLEAN val_mute = new MIXERCONTROLDETAILS_BOOLEAN();
			mxc = new MIXERCONTROL();
			// Stays -1 when no speaker mute control is found or read, which getMute reads as not muted.
			vCurrentMute = -1;
			bool ret;
			// Get destination line for PCM out.
			mxl.cbStruct = Marshal.SizeOf(mxl);
			mxl.dwComponentType = componentType;
			int mmr = mixerGetLineInfoA(hmixer, ref mxl, MIXER_GETLINEINFOF_COMPONENTTYPE);
			if (mmr == MMSYSERR_NOERROR) {
				// Found a line.  Now get its controls.
				int cbmxctrlSize = 152;
				mxlc.pamxctrl = Marshal.AllocCoTaskMem(cbmxctrlSize);
				mxlc.cbStruct = Marshal.SizeOf(mxlc);
				mxlc.dwLineID = mxl.dwLineID;
				mxlc.dwControl = ctrlType;
				mxlc.cControls = 1;
				mxlc.cbmxctrl = cbmxctrlSize;
				mxc.cbStruct = cbmxctrlSize;
				mmr = mixerGetLineControlsA(hmixer, ref mxlc, MIXER_GETLINECONTROLSF_ONEBYTYPE);
				
				if (mmr == MMSYSERR_NOERROR) {
					// Found the controls.
					ret = true;
					// The result must be copied out before the buffer is freed a few lines below.
					mxc = (MIXERCONTROL)Marshal.PtrToStructure(mxlc.pamxctrl, typeof(MIXERCONTROL));
				}
				else {
					ret = false; // Couldn't get the controls.
				}
				Marshal.FreeCoTaskMem(mxlc.pamxctrl);

				// Get the mute setting.
				int sizeOfMxcd = Marshal.SizeOf(typeof(MIXERCONTROLDETAILS));
				int cbDetailsSize = Marshal.SizeOf(typeof(MIXERCONTROLDETAILS_BOOLEAN));
				mxcd.cbStruct = sizeOfMxcd;
				mxcd.dwControlID = mxc.dwControlID;
				mxcd.paDetails = Marshal.AllocCoTaskMem(cbDetailsSize);
				mxcd.cChannels = 1;
				mxcd.item = IntPtr.Zero;
				mxcd.cbDetails = cbDetailsSize;
				mmr = mixerGetControlDetailsA(hmixer, ref mxcd, MIXER_GETCONTROLDETAILSF_VALUE);
				// The buffer is read whatever mmr says; the value is only used when mmr is
				// MMSYSERR_NOERROR.
				val_mute = (MIXERCONTROLDETAILS_BOOLEAN)Marshal.PtrToStructure(mxcd.paDetails, typeof(MIXERCONTROLDETAILS_BOOLEAN));
				Marshal.FreeCoTaskMem(mxcd.paDetails);
				// The value counts only when the control was found and its details were read.
				if (ret && mmr == MMSYSERR_NOERROR) vCurrentMute = val_mute.dwValue;
				
				return ret;
			}
			else {
				return false; // No line and control found.
			}

		}

		/// <summary>
		/// Writes one boolean value to a single channel of the given control, where 1 mutes and 0
		/// unmutes. Returns true only when mixerSetControlDetails reports MMSYSERR_NOERROR.
		/// </summary>
		private static bool setMuteControl(IntPtr hmixer, MIXERCONTROL mxc, int muteValue)
		{
			bool ret;
			int mmr;
			MIXERCONTROLDETAILS mxcd = new MIXERCONTROLDETAILS();
			MIXERCONTROLDETAILS_BOOLEAN val_mute = new MIXERCONTROLDETAILS_BOOLEAN();
			mxcd.item = IntPtr.Zero;
			mxcd.dwControlID = mxc.dwControlID;
			mxcd.cbStruct = Marshal.SizeOf(mxcd);
			mxcd.cbDetails = Marshal.SizeOf(val_mute);
			mxcd.cChannels = 1;
			val_mute.dwValue = muteValue;
			mxcd.paDetails = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(MIXERCONTROLDETAILS_BOOLEAN)));
			// Copies the value into the fresh unmanaged buffer; fDeleteOld is false because the
			// buffer holds nothing yet.
			Marshal.StructureToPtr(val_mute, mxcd.paDetails, false);
			mmr = mixerSetControlDetails(hmixer, ref mxcd, MIXER_SETCONTROLDETAILSF_VALUE);
			Marshal.FreeCoTaskMem(mxcd.paDetails);
			if (mmr == MMSYSERR_NOERROR)
			{
				ret = true;
			}
			else
			{
				ret = false;
			}
			return ret;
		}

		/// <summary>
		/// Returns true only when the value read is exactly 1. A missing line, a missing control,
		/// or a failed read leaves mute at -1, which gives false.
		/// </summary>
		public static bool getMute() {
			IntPtr mixer;
			int mute;
			int ctrlType = MIXERCONTROL_CONTROLTYPE_MUTE;
			MIXERCONTROL mxc = new MIXERCONTROL();
			// Opens mixer device 0 with no callback; the same handle is used for the lookup and
			// closed right after.
			mixerOpen(out mixer, 0, IntPtr.Zero, IntPtr.Zero, 0);
			getMuteControl(mixer, MIXERLINE_COMPONENTTYPE_DST_SPEAKERS, ctrlType, out mxc, out mute);
			mixerClose(mixer);
			if(mute != 1) {
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Maps soundOff to 1 for muted or 0 for unmuted, and writes it only if the speaker mute
		/// control was found.
		/// </summary>
		public static void setMute(bool soundOff)
		{
			IntPtr mixer;
			int mute;
			int ctrlType = MIXERCONTROL_CONTROLTYPE_MUTE;
			int muteVal;
			MIXERCONTROL mxc = new MIXERCONTROL();
			mixerOpen(out mixer, 0, IntPtr.Zero, IntPtr.Zero, 0);
			bool found = getMuteControl(mixer, MIXERLINE_COMPONENTTYPE_DST_SPEAKERS, ctrlType, out mxc, out mute);
			muteVal = (soundOff == true) ? 1 : 0; 
			// Without a speaker mute control there is nothing to write to.
			if (found) setMuteControl(mixer, mxc, muteVal);
			mixerClose(mixer);
		}
	}
}
