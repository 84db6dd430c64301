/*
 * Models an overspeed module with up to three outputs: their switch states, invert and
 * error-output flags, speed-related options and per-output value arrays. fillModuleFromProtokoll
 * loads the values from the device, and initEmpty supplies defaults when no usable record exists.
 * The loader runs with Init set, so property setters skip change marking. After loading, the
 * option setters route through setChange, which raises a per-property flag and the shared
 * HasChanged. copyToStruct takes a snapshot into an OverSpeedStruct; writePosData sends that
 * through sgsOver, and writeData2Device then sends the user descriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataStructSetLib;
using UsbProtocoll;

namespace ModuleUs
{
	[Serializable]
	public class OverSpeed : ModuleAbstract, IControlUnit
	{
		public string VersionCpu1
		{
			get { return versionCpu1; }
			set { versionCpu1 = value; }
		}
		public string VersionCpu2
		{
			get { return versionCpu2; }
			set { versionCpu2 = value; }
		}

		public SgsGrenzwerte SgsGrenzwerte
		{
			get { return sgsGrenzwerte; }
			set { sgsGrenzwerte = value; }
		}

		/// <summary>
		/// This is the writer for the parameter record, and writePosData is its only caller in this
		/// class.
		/// </summary>
		SgsOverspeedData sgsOver = new SgsOverspeedData();

		/// <summary>
		/// By default S1 conducts. S2 and S3 conduct only for a standalone module and are set to
		/// NaN inside a MultiModule. isUserDescEmpty decides whether the first description is
		/// blanked.
		/// </summary>
		public void initEmpty(bool isUserDescEmpty)
		{
			S1Activ = DataStructSetLib.SwitchStatus.Conduct;
			if (!IsMultiModule)
			{
				S2Activ = DataStructSetLib.SwitchStatus.Conduct;
				S3Activ = DataStructSetLib.SwitchStatus.Conduct;
			}else
			{
				S2Activ = DataStructSetLib.SwitchStatus.NaN;
				S3Activ = DataStructSetLib.SwitchStatus.NaN;
			}

			// These setters run setChange, so outside Init the defaults are marked as user
			// changes.
			Delay = true;
			Invert = false;
			Drehrichtungsabhaenging = true;
			Unterdrehzahl = true;

			// A module inside a MultiModule gets two value arrays and a standalone module gets
			// six; each array holds five zeros.
			List<SingleValueDouble[]> tmpSwitchList = new List<SingleValueDouble[]>();
			SingleValueDouble[] tmpSwitches = new SingleValueDouble[5];
			tmpSwitches[0].value = 0;
			tmpSwitches[1].value = 0;
			tmpSwitches[2].value = 0;
			tmpSwitches[3].value = 0;
			tmpSwitches[4].value = 0;

			// The same array is added several times, but the Switches setter copies each one into
			// a new array, so the stored entries don't share it.
			tmpSwitchList.Add(tmpSwitches);
			tmpSwitchList.Add(tmpSwitches);
			if(!IsMultiModule)
			{
				tmpSwitchList.Add(tmpSwitches);
				tmpSwitchList.Add(tmpSwitches);
				tmpSwitchList.Add(tmpSwitches);
				tmpSwitchList.Add(tmpSwitches);
            }

			Switches = tmpSwitchList;

			if(isUserDescEmpty)
			{
				SingleValueString tmpUserDesc = new SingleValueString();
				tmpUserDesc.value = "";
				tmpUserDesc.max = 18;
				tmpUserDesc.min = 0;
				UserDescription[0] = tmpUserDesc;
			}
			
		}

		/// <summary>
		/// The per-output error-output and invert flags have plain setters, so changing them
		/// doesn't raise HasChanged.
		/// </summary>
		public bool S1_Invert
		{
			get { return s1_Invert; }
			set { s1_Invert = value;}
		}
		public bool S2_Invert
		{
			get { return s2_Invert; }
			set { s2_Invert = value; }
		}
		public bool S3_Invert
		{
			get { return s3_Invert; }
			set { s3_Invert = value; }
		}

		public bool S1_isErrorOut
		{
			get { return s1_isErrorOut; }
			set { s1_isErrorOut = value; }
		}
		public bool S2_isErrorOut
		{
			get { return s2_isErrorOut; }
			set { s2_isErrorOut = value; }
		}
		public bool S3_isErrorOut
		{
			get { return s3_isErrorOut; }
			set { s3_isErrorOut = value; }
		}
		public bool S1_isErrorOutOverWrite
		{
			get { return s1_isErrorOutOverWrite; }
			set { s1_isErrorOutOverWrite = value; }
		}
		public bool S2_isErrorOutOverWrite
		{
			get { return s2_isErrorOutOverWrite; }
			set { s2_isErrorOutOverWrite = value; }
		}
		public bool S3_isErrorOutOverWrite
		{
			get { return s3_isErrorOutOverWrite; }
			set { s3_isErrorOutOverWrite = value; }
		}

		bool s1_Invert;
		bool s2_Invert;
		bool s3_Invert;

		bool s1_isErrorOut;
		bool s2_isErrorOut;
		bool s3_isErrorOut;
		bool s1_isErrorOutOverWrite;
		bool s2_isErrorOutOverWrite;
		bool s3_isErrorOutOverWrite;
		/// <summary>
		/// Holds one array per switch entry. The Switches accessors and the CSV export expect at
		/// most five values per array, and the fifth is the delay.
		/// </summary>
		List<SingleValueDouble[]> switches = new List<SingleValueDouble[]>();

		/// <summary>
		/// Each option field is paired with a flag that setChange raises. delayHasChanged is the
		/// only one exposed publicly.
		/// </summary>
		bool invert;
		bool invertHasChanged;
		bool unterdrehzahl;
		bool nuHasChanged;
		bool drehrichtungsabhaenging;
		bool novHasChanged;
		bool delay;
		public bool delayHasChanged;
		SwitchStatus s1Activ;
		bool s1ActivHasChanged;
		SwitchStatus s2Activ;
		bool s2ActivHasChanged;
		SwitchStatus s3Activ;
		bool s3ActivHasChanged;
		bool switchesHasChanged;
		SgsGrenzwerte sgsGrenzwerte;
		string versionCpu1;
		string versionCpu2;

		/// <summary>
		/// Copies the properties into a new record. Switches is read through its getter, so the
		/// record receives deep copies of the value arrays. userDescriptionSwitches, however, is
		/// the same list object as UserDescription.
		/// </summary>
		public IModuleStruct copyToStruct()
		{
			OverSpeedStruct moduleStruct = new OverSpeedStruct();

			moduleStruct.delay = Delay;
			moduleStruct.invert = Invert;
			moduleStruct.drehrichtungsabhaenging = Drehrichtungsabhaenging;
			moduleStruct.unterdrehzahl = Unterdrehzahl;
			moduleStruct.s1Activ = S1Activ;
			moduleStruct.s2Activ = S2Activ;
			moduleStruct.s3Activ = S3Activ;
			moduleStruct.userDescription = UserDescription[0];
			moduleStruct.userDescriptionSwitches = UserDescription;
			moduleStruct.switches = Switches;
			moduleStruct.id = Ident;

			moduleStruct.s1_isErrorOut = s1_isErrorOut;
			moduleStruct.s2_isErrorOut = s2_isErrorOut;
			moduleStruct.s3_isErrorOut = s3_isErrorOut;
			moduleStruct.s1_isErrorOutOverWrite = s1_isErrorOutOverWrite;
			moduleStruct.s2_isErrorOutOverWrite = s2_isErrorOutOverWrite;
			moduleStruct.s3_isErrorOutOverWrite = s3_isErrorOutOverWrite;
			moduleStruct.s1_Invert = s1_Invert;
			moduleStruct.s2_Invert = s2_Invert;
			moduleStruct.s3_Invert = s3_Invert;
			moduleStruct.IsMultiModuleItem = IsMultiModule;
			moduleStruct.SgsGrenzwerte = sgsGrenzwerte;
			moduleStruct.VersionCpu1 = VersionCpu1;
			moduleStruct.VersionCpu2 = VersionCpu2;

			return moduleStruct;
		}

		/// <summary>
		/// Setzt Hat sich etwas verändert
		/// </summary>
		private void setChange(ref bool hasChangedProperty)
		{
			if (!Init)
			{
				hasChangedProperty = true;
				HasChanged = true;
			}
		}

		public void fillModuleFromProtokoll(String masterIdent, int exponent, object objTmp = null)
		{
			// Init stays true until the end, so every setter used during loading skips change
			// marking.
			Init = true;
			IProtokoll proto = ProtokollFactory.Get();
			SysGrundDatenGenericModule fullModulParam = (SysGrundDatenGenericModule)proto.getModuleById(ModuleNbr);

			// Typ is set before readParaAsMassData, which takes it as a byte to select the record.
			Typ = ModuleTypes.OverSpeed;
			SingleValueString tmpUserDescS1 = new SingleValueString();
			tmpUserDescS1.value = fullModulParam.au16UserBezeichnungS1.Replace("\0", string.Empty);
			tmpUserDescS1.max = 18;
			tmpUserDescS1.min = 0;

			SingleValueString tmpUserDescS2 = new SingleValueString();
			tmpUserDescS2.value = fullModulParam.au16UserBezeichnungS2.Replace("\0", string.Empty);
			tmpUserDescS2.max = 18;
			tmpUserDescS2.min = 0;

			SingleValueString tmpUserDescS3 = new SingleValueString();
			tmpUserDescS3.value = fullModulParam.au16UserBezeichnungS3.Replace("\0", string.Empty);
			tmpUserDescS3.max = 18;
			tmpUserDescS3.min = 0;

			// There is one description per output, with embedded null characters removed.
			UserDescription = new List<SingleValueString> { tmpUserDescS1, tmpUserDescS2, tmpUserDescS3 };

			Init = true;

			// For example, masterIdent "M1" and ModuleNbr 4 give "M1-4".
			this.Ident = masterIdent + "-" + ModuleNbr;

			Switches.Clear();
			// A record passed in by the caller is used as it is; the device is read only when none
			// is given.
			if (objTmp == null)
			{
				objTmp = proto.readParaAsMassData("RdUserParaModulSw", this.ModuleNbr, (byte)this.Typ);
			}

			bool readSuccess = false;
			OverSpeedStruct moduleParam = new OverSpeedStruct();

			if (objTmp != null)
			{
				// If the cast to OverSpeedStruct fails, execution lands in the catch, readSuccess
				// ends up false, and defaults are used.
				try
				{
					readSuccess = true;
					moduleParam = (OverSpeedStruct)objTmp;
				}
				catch (Exception)
				{
					readSuccess = false;
				}
			}

			if (readSuccess)
			{
				this.Typ = ModuleTypes.OverSpeed;
				// The outputs and Invert are taken from the record.
				S1Activ = moduleParam.s1Activ;
				S2Activ = moduleParam.s2Activ;
				S3Activ = moduleParam.s3Activ;
				this.Invert = moduleParam.invert;
				this.Drehrichtungsabhaenging = moduleParam.drehrichtungsabhaenging;
				this.Unterdrehzahl = moduleParam.unterdrehzahl;
				this.Delay = moduleParam.delay;
				this.switches = moduleParam.switches;
			}
			else
			{
				// Applies defaults without blanking the descriptions that were just loaded.
				initEmpty(false);
			}

			// These flags are read from moduleParam in both branches. After a failed read,
			// moduleParam is the freshly constructed OverSpeedStruct.
			this.s1_isErrorOut = moduleParam.s1_isErrorOut;
			this.s2_isErrorOut = moduleParam.s2_isErrorOut;;
			this.s3_isErrorOut = moduleParam.s3_isErrorOut;
			this.s1_isErrorOutOverWrite = moduleParam.s1_isErrorOutOverWrite;
			this.s2_isErrorOutOverWrite = moduleParam.s2_isErrorOutOverWrite;
			this.s3_isErrorOutOverWrite = moduleParam.s3_isErrorOutOverWrite;
			this.s1_Invert = moduleParam.s1_Invert;
			this.s2_Invert = moduleParam.s2_Invert;
			this.s3_Invert = moduleParam.s3_Invert;

			// The firmware versions come from the base data, not from the switch record.
			this.VersionCpu1 = fullModulParam.grundDaten.szVersNummerCPU1;
			this.VersionCpu2 = fullModulParam.grundDaten.szVersNummerCPU2;

			Init = false;
		}
		public bool Invert
		{
			get { return invert; }
			set { invert = value;
				setChange(ref invertHasChanged);
			}
		}
		public bool Unterdrehzahl
		{
			get { return unterdrehzahl; }
			set { unterdrehzahl = value;
				setChange(ref nuHasChanged);
			}
		}
		public bool Drehrichtungsabhaenging
		{
			get { return drehrichtungsabhaenging; }
			set { drehrichtungsabhaenging = value;
				setChange(ref novHasChanged);
			}
		}
		public bool Delay
		{
			get { return delay; }
			set { delay = value;
				setChange(ref delayHasChanged);
			}
		}
		/// <summary>
		/// Each output setter also copies the state into the base SwitchStatus list at index 0, 1
		/// or 2. Index 3 is not set in this class.
		/// </summary>
		public SwitchStatus S1Activ
		{
			get { return s1Activ; }
			set {
				s1Activ = value;
				SwitchStatus[0] = value;
				setChange(ref s1ActivHasChanged);
			}
		}
		public SwitchStatus S2Activ
		{
			get { return s2Activ; }
			set {
				s2Activ = value;
				SwitchStatus[1] = value;
				setChange(ref s2ActivHasChanged);
			}
		}
		public SwitchStatus S3Activ
		{
			get { return s3Activ; }
			set {
				s3Activ = value;
				SwitchStatus[2] = value;
				setChange(ref s3ActivHasChanged);
			}
		}

		/// <summary>
		/// Returns false if pos is outside the list, because the indexer throws before setChange
		/// runs. On success the array is stored without being copied.
		/// </summary>
		public bool replaceSwitch(int pos, SingleValueDouble[] val2Add)
		{
			bool success = true;
			try
			{
				switches[pos] = val2Add;
				setChange(ref switchesHasChanged);
			}
			catch (Exception)
			{
				success = false;
			}

			return success;
		}

		public List<SingleValueDouble[]> Switches
		{
			// Returns a new list of new five-slot arrays holding deep clones, so callers can't
			// change the stored values through it. Calling Clear or Add on the result leaves the
			// module unchanged.
			get {
				Tools.DeepCopy copy = new Tools.DeepCopy();

				List<SingleValueDouble[]> tmpList = new List<SingleValueDouble[]>();
				foreach (SingleValueDouble[] tmpSwitch in switches)
				{
					SingleValueDouble[] tmpArr = new SingleValueDouble[5];
					int i = 0;
					foreach (SingleValueDouble tmpValue in tmpSwitch)
					{
						tmpArr[i] = copy.DeepClone<SingleValueDouble>(tmpValue);
						i++;
					}						
					tmpList.Add(tmpArr);
				}
				return tmpList; 
			}
			// Clears the stored list and copies each incoming array. setChange runs once per
			// entry, so assigning an empty list clears the switches without raising HasChanged.
			set {
				Tools.DeepCopy copy = new Tools.DeepCopy();

				switches.Clear();
				foreach (SingleValueDouble[] tmpSwitch in value)
				{
					SingleValueDouble[] tmpArr = new SingleValueDouble[5];
					int i=0;
					foreach (SingleValueDouble tmpValue in tmpSwitch)
					{
						tmpArr[i] = copy.DeepClone<SingleValueDouble>(tmpValue);
						i++;
					}						
                    switches.Add(tmpArr);
					setChange(ref switchesHasChanged);
				}
			}
		}

		/// <summary>
		/// The parameters are written first, then the three user descriptions.
		/// </summary>
		public void writeData2Device()
		{
			writePosData();
			IProtokoll proto = ProtokollFactory.Get();			
			proto.writeUserDescription(ModuleNbr, UserDescription.ToArray());
		}

		public void writePosData()
		{
			OverSpeedStruct moduleParam = new OverSpeedStruct();
			// copyToStruct returns an OverSpeedStruct behind IModuleStruct, and the cast recovers
			// it for writeOverspeedPara.
			moduleParam = (OverSpeedStruct)copyToStruct();

			sgsOver.writeOverspeedPara(ModuleNbr, moduleParam);
		}

		public Dictionary<string,string> getStringValCsvExport()
		{
			Dictionary<string, string> Return = new Dictionary<string, string>();

			string boolDelay;
			string boolSpeed;
			string boolUnter;

			string s1_Error;
			string s2_Error;
			string s3_Error;

			string s1_ErrorOverWrite;
			string s2_ErrorOverWrite;
			string s3_ErrorOverWrite;

			string s1_inv;
			string s2_inv;
			string s3_inv;

            Return.Add("Id", Ident);
            Return.Add("Firmware_CPU1", VersionCpu1);
            Return.Add("Firmware_CPU2", VersionCpu2);
            Return.Add("UserDescriptionS1", UserDescription[0].value);
            Return.Add("UserDescriptionS2", UserDescription[1].value);
            Return.Add("UserDescriptionS3", UserDescription[2].value);
            Return.Add("Type", ModulType.OverSpeed.ToString());
            Return.Add("TerminalBox", KlemmkastenNbr.ToString());

            boolDelay = Delay.ToString().ToLower();
            boolSpeed = this.Drehrichtungsabhaenging.ToString().ToLower();
            boolUnter = this.Unterdrehzahl.ToString().ToLower();

			Return.Add("boolDelay", boolDelay);
            Return.Add("boolDreh", boolSpeed);
            Return.Add("boolUnter", boolUnter);

			// Keys are numbered from 1. Values 1 to 4 of switch i are written as s{i}p1 to s{i}p4
			// through DataType.getDoubleEng, and value 5 as s{i}delay through plain ToString. For
			// example, the second switch yields s2p1 to s2p4 and s2delay.
			int i = 1;
			foreach (SingleValueDouble[] tmpPos in switches)
			{
				int j = 1;
				
                foreach (SingleValueDouble tmpValue in tmpPos)
				{
					if (j == 5)
					{
						Return.Add("s" + i + "delay", tmpValue.value.ToString());
					}else
					{
						Return.Add("s" + i + "p" + j, DataType.getDoubleEng(tmpValue.value));
					}
                    j++;
				}
                i++;
			}

			s1_Error = this.s1_isErrorOut.ToString().ToLower();
			s2_Error = s2_isErrorOut.ToString().ToLower();
			s3_Error = s3_isErrorOut.ToString().ToLower();
			Return.Add("s1_isErrorOut", s1_Error);
            // A module inside a MultiModule exports only the S1 flags, which matches initEmpty
            // setting S2 and S3 to NaN in that case.
            if (!this.IsMultiModule)
            {
                Return.Add("s2_isErrorOut", s2_Error);
                Return.Add("s3_isErrorOut", s3_Error);
            }

			s1_ErrorOverWrite = this.s1_isErrorOutOverWrite.ToString().ToLower();
			s2_ErrorOverWrite = s2_isErrorOutOverWrite.ToString().ToLower();
			s3_ErrorOverWrite = s3_isErrorOutOverWrite.ToString().ToLower();
			Return.Add("s1_isErrorOutOverWrite", s1_ErrorOverWrite);
            if (!this.IsMultiModule)
            {
                Return.Add("s2_isErrorOutOverWrite", s2_ErrorOverWrite);
                Return.Add("s3_isErrorOutOverWrite", s3_ErrorOverWrite);
            }

			s1_inv = this.s1_Invert.ToString().ToLower();
			s2_inv = S2_Invert.ToString().ToLower();
			s3_inv = S3_Invert.ToString().ToLower();
			Return.Add("s1_Invert", s1_inv);
            if (!this.IsMultiModule)
            {
                Return.Add("s2_Invert", s2_inv);
                Return.Add("s3_Invert", s3_inv);                 
            }
				
			return Return;
		}
	}
}
