/*
 * Numeric codes for module kinds; SSI modules are tagged Ssi (51).
 */
namespace Module
{
	public enum ModuleTypes
	{
		NA = 0,
		ScuMaster = 1,
		PosSwitch = 2,
		OverSpeed = 3,
		ProfiSafeSrc = 50,
		Ssi = 51,
		MultiModule = 52
	};
}
