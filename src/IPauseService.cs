using System.Threading;

namespace Agilent.TMFramework.ComponentModel
{
	/// <summary>
	/// Service that provides pause points to running work.
	/// </summary>
	public interface IPauseService
	{
		bool Check(object caller, PausePointKind pointKind, bool throwException);
		void Check(object caller);
		void RegisterThread(Thread thread, bool autoSuspend);
	}
}
