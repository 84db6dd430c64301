/*
 * Holds the state that every module type shares: numbers, identity, type, user descriptions,
 * switch states and change-tracking flags. Init works as a guard. While it is true, loading code
 * can set properties without raising HasChanged, and the subclasses' own setters check it the same
 * way. UserDescription starts with three entries and SwitchStatus with four NaN entries, so
 * subclasses can index those slots before anything is loaded.
 */
using System;
using System.Collections.Generic;
using UsbProtocoll;
using DataStructSetLib;

namespace ModuleUs
{
	[Serializable]
	public abstract class ModuleAbstract
	{
		public int KlemmkastenNbr
		{
			get { return klemmkastenNbr; }
			set { klemmkastenNbr = value; }
		}
		public int ModuleNbr
		{
			get { return moduleNbr; }
			set { moduleNbr = value; }
		}

		private ModuleTypes typ;
		public bool IsMultiModule
		{
			get { return isMultiModule; }
			set { isMultiModule = value; }
		}
		public int KalibCalulationMethod
		{
			get { return kalibCalulationMethod; }
			set { kalibCalulationMethod = value; }
		}
		public bool HasChanged
		{
			get { return hasChanged; }
			set { hasChanged = value; }
		}
		public bool Init
		{
			get { return init; }
			set { init = value; }
		}

		public List<SwitchStatus> SwitchStatus
		{
			get { return switchStatus; }
			set {
				switchStatus = value;
			}
		}

		List<String> parameter = new List<String>();
		/// <summary>
		/// There are three slots, one per output description S1 to S3, which subclasses read at
		/// indexes 0 to 2.
		/// </summary>
		List<SingleValueString> userDescription = new List<SingleValueString>
			{
				new SingleValueString(),
				new SingleValueString(),
				new SingleValueString()
			};

		String ident = "";
		List<SwitchStatus> switchStatus = new List<SwitchStatus>(
			new SwitchStatus[]{ 
				DataStructSetLib.SwitchStatus.NaN, 
				DataStructSetLib.SwitchStatus.NaN, 
				DataStructSetLib.SwitchStatus.NaN, 
				DataStructSetLib.SwitchStatus.NaN
			}
		);
		bool changeAfterRead;
		bool hasChanged;
		int kalibCalulationMethod;
		bool isMultiModule;
		private int moduleNbr,klemmkastenNbr;
		bool init;
		public bool ChangeAfterRead
		{
			get { return changeAfterRead; }
			set { changeAfterRead = value; }
		}

		public ModuleTypes Typ
		{
			get { return typ; }
			set { typ = value; }
		}

		public List<SingleValueString> UserDescription
		{
			get { return userDescription; }
			// Replacing the whole list counts as a user change unless Init is set. Editing a
			// single element of the list doesn't pass through here.
			set { 
				userDescription = value;
				if (!init)
				{
					hasChanged = true;
				}
			}
		}
		public string Ident
		{
			get { return ident; }
			set { ident = value; }
		}
	}
}
