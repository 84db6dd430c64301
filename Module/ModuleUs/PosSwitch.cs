/*
 * Models a position-switch module as a list of switch entries, each with position values in fields
 * p1, p2, … plus invert and error-output flags. fillModuleFromProtokoll reads the descriptions,
 * firmware versions and a list of switch records from the device, turning each record's position
 * pairs into p fields by reflection. Without a record it falls back to three empty entries.
 * writePosData sends each entry separately and returns one result per entry, which
 * writeData2Device stores in MinSchaltAbstand. The CSV export flattens the entries into numbered
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UsbProtocoll;
using DataStructSetLib;
using System.Reflection;
using Tools;

namespace ModuleUs
{
	[Serializable]
	public class PosSwitch : ModuleAbstract, IControlUnit
	{
		List<PosSwitchListStruct> switches = new List<PosSwitchListStruct>();
		List<int> minSchaltAbstand = new List<int>();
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

		bool switchesHasChanged;
		string versionCpu1;
		string versionCpu2;

		public List<int> MinSchaltAbstand
		{
			get { return minSchaltAbstand; }
			set { minSchaltAbstand = value; }
		}

		/// <summary>
		/// The switch entries and spacing values go into new lists. userDescriptionSwitches,
		/// however, is the same list object as UserDescription.
		/// </summary>
		public IModuleStruct copyToStruct()
		{
			PosSwitchStruct moduleStruct = new PosSwitchStruct();
			moduleStruct.switches = new List<PosSwitchListStruct>();
			moduleStruct.userDescription = UserDescription[0];
		    moduleStruct.userDescriptionSwitches = UserDescription;

			foreach (PosSwitchListStruct tmp in Switches)
			{
				moduleStruct.switches.Add(tmp);
			}

			moduleStruct.IsMultiModuleItem = IsMultiModule;
			moduleStruct.MinSchaltAbstand = new List<int>();
			foreach(int tmpAbstand in minSchaltAbstand)
			{
				moduleStruct.MinSchaltAbstand.Add(tmpAbstand);
			}
			moduleStruct.VersionCpu1 = VersionCpu1;
			moduleStruct.VersionCpu2 = VersionCpu2;

			return moduleStruct;
		}

		/// <summary>
		/// SwitchStatus and UserDescription are handed over as references, so both modules then
		/// share those lists. The Switches setter, by contrast, copies the entries into the
		/// target's own list.
		/// </summary>
		public void copy(ref PosSwitch target)
		{
			target.SwitchStatus = SwitchStatus;
			target.UserDescription = UserDescription;
			target.Ident = Ident;
			target.Switches = Switches;
		}

		/// <summary>
		/// Setzt Hat sich etwas verändert
		/// </summary>
		private void setChange(ref bool hasChangedProperty)
		{
			if (Init == false)
			{
				hasChangedProperty = true;
				HasChanged = true;
			}
		}

		/// <summary>
		/// The getter returns the live list, so Clear or Add on it changes the module directly
		/// without calling setChange. Only the setter and replaceSwitch mark changes.
		/// </summary>
		public List<PosSwitchListStruct> Switches
		{
			get{return switches;}
			set{ switches.Clear();
				foreach (PosSwitchListStruct tmpStruct in value)
				{
					switches.Add(tmpStruct);
				}
				setChange(ref switchesHasChanged);
			}
		}

		/// <summary>
		/// Returns false when pos is out of range, because the indexer throws before setChange
		/// runs.
		/// </summary>
		public bool replaceSwitch(int pos, PosSwitchListStruct val2Add)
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

		public List<int> writePosData()
		{
			IProtokoll proto = ProtokollFactory.Get();
			List<int> writeRetval = new List<int>();
			int offset = 0;
			// offset is incremented first, so the first entry is written at 1, the second at 2,
			// and so on. Each entry is sent alone in a one-item list.
			foreach (PosSwitchListStruct tmpSw in Switches)
			{
				offset++;
				List<PosSwitchListStruct> tmpList = new List<PosSwitchListStruct>();
				tmpList.Add(tmpSw);

				PossitionSwitchData possSwitchData = new PossitionSwitchData();
				
				writeRetval.Add(possSwitchData.writePara(ModuleNbr, offset, tmpSw.isErrorOut, tmpSw.isErrorOutOverWriten, 2,tmpSw.invert, tmpList));
			}

			return writeRetval;
		}

		public void fillModuleFromProtokoll(String masterIdent, int exponent, object objTmp = null)
		{
			IProtokoll proto = ProtokollFactory.Get();
			SysGrundDatenGenericModule fullModulParam = (SysGrundDatenGenericModule)proto.getModuleById(ModuleNbr);
			Typ = ModuleTypes.PosSwitch;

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

			UserDescription = new List<SingleValueString>{tmpUserDescS1,tmpUserDescS2,tmpUserDescS3};
			VersionCpu1 = fullModulParam.grundDaten.szVersNummerCPU1;
			VersionCpu2 = fullModulParam.grundDaten.szVersNummerCPU2;

			Init = true;
			this.Ident = masterIdent + "-" + ModuleNbr;

			// Switches returns the live list, so this empties the stored entries before they are
			// reloaded.
			Switches.Clear();

			if (objTmp == null)
			{
				objTmp = proto.readParaAsMassData("RdUserParaModulSw", ModuleNbr, (byte)Typ);
			}

			if (objTmp != null)
			{
				// The record must be a List<PossitionSwitchData>; any other type makes the cast
				// throw.
				List<PossitionSwitchData> tmpSwitches = (List<PossitionSwitchData>)objTmp;
				PosSwitchListStruct tmpPosSwitch = new PosSwitchListStruct();

				foreach (PossitionSwitchData tmpRet in tmpSwitches)
				{
					// Each position pair adds two values in order. For example, pairs {a,b} and
					// {c,d} fill p1=a, p2=b, p3=c and p4=d through reflection on the fields named
					// p1, p2, and so on.
					List<double> tmpReturnList = new List<double>();
					foreach (double[] tmp in tmpRet.Possition)
					{
						tmpReturnList.Add(tmp[0]);
						tmpReturnList.Add(tmp[1]);
					}
					double[] tmpData = tmpReturnList.ToArray();

					for (int i = 1; i <= tmpData.Length; i++)
					{
						SingleValueDouble tmpVal = new SingleValueDouble();
						tmpVal.value = tmpData[i - 1];
						tmpPosSwitch.GetType().GetField("p" + i).SetValueForValueType<PosSwitchListStruct>(ref tmpPosSwitch, tmpVal);
					}

					tmpPosSwitch.invert = tmpRet.Invert;
					// Error-output codes: 1 clears both flags, 2 sets isErrorOut, and 3 sets
					// isErrorOutOverWriten. Any other code throws out of this method.
					switch (tmpRet.ErrAusgangUeberlagert)
					{
						case 1:
							tmpPosSwitch.isErrorOut = false;
							tmpPosSwitch.isErrorOutOverWriten = false;
							break;
                        case 2:
							tmpPosSwitch.isErrorOut = true;
							tmpPosSwitch.isErrorOutOverWriten = false;
							break;
						case 3:
							tmpPosSwitch.isErrorOut = false;
							tmpPosSwitch.isErrorOutOverWriten = true;
							break;
						default:
							throw new Exception("Error: not defined");
					}

					Switches.Add(tmpPosSwitch);
				}
			}else
			{
				//Sonst EmptieInit
				PosSwitchListStruct tmp1 = new PosSwitchListStruct();
				// There is one entry per output, matching the three descriptions.
				tmp1.emptyInit();
				PosSwitchListStruct tmp2 = new PosSwitchListStruct();
				tmp2.emptyInit();
				PosSwitchListStruct tmp3 = new PosSwitchListStruct();
				tmp3.emptyInit();
				Switches.Clear();
				Switches.Add(tmp1);
				Switches.Add(tmp2);
				Switches.Add(tmp3);
			}
			Init = false;
		}

		public void writeData2Device()
		{
			// The per-entry write results from writePosData replace MinSchaltAbstand.
			MinSchaltAbstand = writePosData();
            IProtokoll proto = ProtokollFactory.Get();			
			proto.writeUserDescription(ModuleNbr, UserDescription.ToArray());			
		}

		public Dictionary<string,string> getStringValCsvExport()
		{
			Dictionary<string, string> Return = new Dictionary<string, string>();

            Return.Add("Id", Ident);
            Return.Add("Firmware_CPU1", VersionCpu1);
            Return.Add("Firmware_CPU2", VersionCpu2);
            // Descriptions are read at indexes 0 to 2, so UserDescription must have three entries.
            Return.Add("UserDescriptionS1", UserDescription[0].value);
            Return.Add("UserDescriptionS2", UserDescription[1].value);
            Return.Add("UserDescriptionS3", UserDescription[2].value);
            Return.Add("Type", ModulType.PosSwitch.ToString());
            Return.Add("TerminalBox", KlemmkastenNbr.ToString());

			// Keys are numbered from 1 per entry. For example, the second entry gives s2p1 to
			// s2p4, s2invert, s2isErrorOut and s2isErrorOutOverWrite. Only p1 to p4 are exported.
			int i = 1;
			foreach (PosSwitchListStruct tmpPos in switches)
			{
				Return.Add("s" + i + "p1", DataType.getDoubleEng(tmpPos.p1.Value));
				Return.Add("s" + i + "p2", DataType.getDoubleEng(tmpPos.p2.Value));
				Return.Add("s" + i + "p3", DataType.getDoubleEng(tmpPos.p3.Value));
				Return.Add("s" + i + "p4", DataType.getDoubleEng(tmpPos.p4.Value));

				string invert = tmpPos.invert.ToString().ToLower();
				string isErrorOut = tmpPos.isErrorOut.ToString().ToLower();
				string isErrorOutOverWrite = tmpPos.isErrorOutOverWriten.ToString().ToLower();
				Return.Add("s" + i + "invert", invert);
				Return.Add("s" + i + "isErrorOut", isErrorOut);
				Return.Add("s" + i + "isErrorOutOverWrite", isErrorOutOverWrite);

				i++;
			}

			return Return;
		}
	}
}
