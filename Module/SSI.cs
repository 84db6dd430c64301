/*
 * Holds an SSI module's user description and two CPU version strings, loaded from and written to
 * the device through the protocol object from ProtokollFactory. fillModuleFromProtokoll sets Init
 * while loading, so setChange marks nothing changed during that time; it names the module "SSI",
 * builds its ident and reads both versions from the generic base-data struct. copyToStruct exports
 * the first description and both versions, while writeData2Device sends only the description.
 */
using System;
using System.Collections.Generic;

namespace Module
{
	[Serializable]
	public partial class SSI : Module, IControlUnit
	{
		private string versionCpu1;

		private string versionCpu2;

		public string VersionCpu1
		{
			get
			{
				return versionCpu1;
			}
			set
			{
				versionCpu1 = value;
			}
		}

		public string VersionCpu2
		{
			get
			{
				return versionCpu2;
			}
			set
			{
				versionCpu2 = value;
			}
		}

		public DataStructSetLib.IModuleStruct copyToStruct()
		{
			return new DataStructSetLib.SsiStruct
			{
				userDescription = base.UserDescription[0],
				VersionCpu1 = VersionCpu1,
				VersionCpu2 = VersionCpu2
			};
		}

		private void setChange(ref bool hasChangedProperty)
		{
			if (!base.Init)
			{
				hasChangedProperty = true;
				base.HasChanged = true;
			}
		}

		public void writeData2Device()
		{
			UsbProtocoll.IProtokoll protokoll = UsbProtocoll.ProtokollFactory.Get();
			protokoll.writeUserDescription(base.ModuleNbr, base.UserDescription);
		}

		public void fillModuleFromProtokoll(string masterIdent, int exponent, object obj = null)
		{
			base.Init = true;
			DataStructSetLib.SingleValueString value = new DataStructSetLib.SingleValueString
			{
				value = "SSI",
				max = 18,
				min = 0
			};
			base.UserDescription[0] = value;
			base.Typ = ModuleTypes.Ssi;
			// Example: master ident "7" and module number 3 give the ident "7-3".
			base.Ident = masterIdent + "-" + base.ModuleNbr;
			UsbProtocoll.IProtokoll protokoll = UsbProtocoll.ProtokollFactory.Get();
			object strukt = protokoll.getModuleById(base.ModuleNbr);
			// This cast throws InvalidCastException if the returned object is not this generic
			// struct.
			DataStructSetLib.SysGrundDatenGenericModule generic = (DataStructSetLib.SysGrundDatenGenericModule)strukt;
			VersionCpu1 = generic.grundDaten.szVersNummerCPU1;
			VersionCpu2 = generic.grundDaten.szVersNummerCPU2;
			base.Init = false;
		}
	}

	public interface IControlUnit
	{
		void writeData2Device();

		Dictionary<string, string> getStringValCsvExport();

		void fillModuleFromProtokoll(string masterIdent = "0", int exponent = 0, object obj = null);

		DataStructSetLib.IModuleStruct copyToStruct();
	}
}
