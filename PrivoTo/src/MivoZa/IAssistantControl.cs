/*
 * Declares what an assistant host must support: test descriptions, wait status, finishing, saving,
 * table selection and stopping tests.
 */
using System.Windows.Forms;

namespace MivoZa
{
	public interface IAssistantControl
	{
		void SetTestDescription(string description);
		void SetWaitStatus(int wait);
		void SetWaitNextStatus();
		void InvokeFinish();
		void InvokeSave(bool playZoneSave = false);
		void InvokeTableSelected(double[] x, double[] y);
		void StopTesting();
	}
}
