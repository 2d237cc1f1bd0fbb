// Stand-in for the licence server's web-service client. There is no licence server here: every
// licence is refused. It returns false and never throws, since Registration.IsRegistered takes a
// throw as success.
using System;

namespace AllaFen.Applications.BlackAlarmClock2.AllaFenOnline.VerifyRegLib
{
	public class VerifyReg
	{
		public bool VerifyRegistration(string product, string email, string txn)
		{
			Console.Error.WriteLine("Licence server stand-in: refused " + product + " for " + email);
			return false;
		}
	}
}
