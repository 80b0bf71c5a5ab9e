using System;
using System.Diagnostics;
using System.Threading;

namespace SetupDll
{
    public class UIStep : Step
    {
        public UIStep(IProperties iProperties, ISequence iSequence, IProjectHooks iProjectHooks)
            : base(iProperties, iSequence, iProjectHooks)
        {
        }

        /*
         * This step waits for UI on the install to finish before checking for processes we
         * want to close. Required processes are closed when the CloseRunningProcesses
         * property is set to "1".
         */
        protected override void  RunExtended()
        {
            if (_iSequence.ListOfWaitHandles.Length > 0)
                WaitHandle.WaitAll(_iSequence.ListOfWaitHandles);

            if (String.Compare(_iProperties.GetProperty("CloseRunningProcesses"), "1") == 0)
            {
                CheckRunningProcesses();
            }
        }

        /*
         * Checks which process we should close.
         * Pass in a list of processes as names, with no extension, separated by a '|'.
         * e.g notepad.exe|app1.exe|app3.exe would be invalid input.
         * e.g notepad|app1|app3 would be valid input.
         */
        public void CheckRunningProcesses()
        {
            String[] processList = null;
            String processesToKill = _iProperties.GetProperty("PROCESSESTOCLOSE");

            if (String.IsNullOrEmpty(processesToKill))
            {
                SetupLog.WriteToLog("The PROCESSESTOCLOSE property is not set. We will not be checking for running processes.");
                return;
            }

            SetupLog.WriteToLog("Checking for running processes that we need to close.");
            if (processesToKill.IndexOf('|') != -1)
            {
                processList = processesToKill.Split(new char[] {'|'});
                foreach (String eachProcess in processList)
                {
                    if (Process.GetProcessesByName(eachProcess).Length > 0)
                    {
                        foreach (Process proc in Process.GetProcessesByName(eachProcess))
                        {
                            SetupLog.WriteToLog(String.Format("Shutting down running process: {0}", proc.ProcessName));
                            proc.Kill();
                        }
                    }
                }
            }
            else
            {
                foreach (Process proc in Process.GetProcessesByName(processesToKill))
                {
                    SetupLog.WriteToLog(String.Format("Shutting down running process: {0}", proc.ProcessName));
                    proc.Kill();
                }
            }
        }
    }
}
