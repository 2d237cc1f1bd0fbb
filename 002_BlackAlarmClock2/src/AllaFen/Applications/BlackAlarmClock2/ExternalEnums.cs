/*
 * Numeric codes for the ways a session can end and for the actions an alarm can perform.
 */
namespace AllaFen.Applications.BlackAlarmClock2
{
	public enum ExitMode
	{
		LogOff = 0x0,
		ShutDown = 0x1,
		Reboot = 0x2,
		PowerOff = 0x8,
		Lock = 0x9
	}

	public enum AlarmType
	{
		Beep = 0,
		InternalSoundFile = 1,
		ExternalSoundFile = 2,
		AudioCD = 3,
		Script = 4,
		Exe = 5,
		Restart = 6,
		Shutdown = 7,
		Lockout = 8,
		Logoff = 9,
		Url = 10
	}
}
