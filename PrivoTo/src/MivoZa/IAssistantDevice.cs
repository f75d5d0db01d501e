namespace MivoZa
{
    /// <summary>
    /// Device that performs the procedure steps of the selected test item for AssistantControl.
    /// </summary>
    public abstract class IAssistantDevice
    {
        /// <summary>
        /// Set by the main window before the first Run.
        /// </summary>
        public static IAssistantDevice Instance { get; set; }

        public IAssistantControl AssistantControl { get; set; }

        public ProcedureItem[] ProcedureItems { get; set; }

        /// <summary>
        /// Performs step currentWait (0 first) on the worker thread and returns the next step, or
        /// -1 after the last step or once stopped.
        /// </summary>
        public abstract int Run(int currentWait);

        /// <summary>
        /// Called on the UI thread by the Finish button; must not block.
        /// </summary>
        public abstract void Stop();

        /// <summary>
        /// Called by the Next button: ends the current wait.
        /// </summary>
        public abstract void StopWait();

        public void InvokeFinish()
        {
            AssistantControl.InvokeFinish();
        }

        public void InvokeSave(bool playZoneSave)
        {
            AssistantControl.InvokeSave(playZoneSave);
        }

        public void InvokeTableSelected(double[] x, double[] y)
        {
            AssistantControl.InvokeTableSelected(x, y);
        }
    }
}
