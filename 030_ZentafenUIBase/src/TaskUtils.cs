using System.Threading.Tasks;
using System.Windows.Threading;

namespace Zentafen.UIBase;

public static class TaskUtils
{
	/// <summary>
	/// Waits for the task on the UI thread while the dispatcher keeps handling messages, so the
	/// window stays responsive; an exception of the task is thrown here.
	/// </summary>
	public static void WaitWithPumping(Task task)
	{
		var frame = new DispatcherFrame();
		task.ContinueWith(_ => frame.Continue = false, TaskScheduler.Default);
		Dispatcher.PushFrame(frame);
		task.GetAwaiter().GetResult();
	}
}
