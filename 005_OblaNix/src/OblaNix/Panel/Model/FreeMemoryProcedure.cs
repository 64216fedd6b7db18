/*
 * Frees memory on a background thread while a UI timer reports a smoothed progress value to the
 * caller's delegate. StartToFreeMemory launches the worker and the timer together. The worker
 * raises g_LimitProgressValue in stages (10, 70, 80) as it reads the memory in use, optionally
 * ends the processes named in a release list, and trims working sets; completion lifts the limit
 * to 100. Each timer tick advances the reported value by 10 only while that value is not above the
 * limit, so the display never runs far ahead of the work. At 100 the timer reads memory in use
 * again, and ComputeFreeMemory gives the drop between the two readings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ComponentModel;

namespace OblaNix.Panel.Model
{
    //---------------------------------------------------------
    public class FreeMemoryProcedure
    {
        DispatcherTimer g_DispatcherTimer;
        BackgroundWorker g_background;
        ProgressValueDelegate g_ProgressValueEvent;
        uint g_BeforeUsedMemorySize;
        uint g_AfterUsedMemorySize;
        /// <summary>
        /// The timer advances only while its value is at or below this, so it can show at most this
        /// value plus 10. It is written by the worker thread and read by the tick on the UI thread.
        /// </summary>
        int g_LimitProgressValue;

        //---------------------------------------------------------
        public FreeMemoryProcedure(ProgressValueDelegate ProgressValueEvent)
        {
            g_ProgressValueEvent = ProgressValueEvent;

            g_BeforeUsedMemorySize = g_AfterUsedMemorySize = 0;
            g_DispatcherTimer = new DispatcherTimer();
            // StartToFreeMemory sets the interval to 100 ms before each start, and that interval
            // stays in place when the tick restarts the timer.
            g_DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            g_DispatcherTimer.Tick += new EventHandler(g_DispatcherTimer_Tick);
            g_DispatcherTimer.Stop();
            //----setting background work----
            g_background = new BackgroundWorker();
            //describe whether background thread can send out degree of progress (whether interacting with UI main thread)
            g_background.WorkerReportsProgress = false;
            //asynchronized thread that can be stopped 
            g_background.WorkerSupportsCancellation = true;
            g_background.DoWork += new DoWorkEventHandler(background_DoWork);
            g_background.RunWorkerCompleted += new RunWorkerCompletedEventHandler(background_RunWorkerCompleted);            
        }

        //---------------------------------------------------------
        void background_DoWork(object sender, DoWorkEventArgs e)
        {
            ValraRenLibrary.ELVAVELFreeUpMemory.GamingCenterHelper.GetUsedMemorySize(ref g_BeforeUsedMemorySize);
            g_LimitProgressValue = 10;

            // The argument is the bool passed to StartToFreeMemory. Only when it is true are the
            // processes in the release list ended before the trim.
            if ((bool)e.Argument)
            {
                ValraRenXMLHelper.ROGReleaseFileListXmlHelper.ReleaseFileListXmlHelper _release_list;
                _release_list = new ValraRenXMLHelper.ROGReleaseFileListXmlHelper.ReleaseFileListXmlHelper();
                if (_release_list.InitialReleaseFileList(false))
                {
                    ValraRenXMLHelper.ROGReleaseFileListXmlHelper.ReleaseFileProcess[] ArrayReleaseList = null;
                    _release_list.GetReleaseFileList(out ArrayReleaseList);

                    if (ArrayReleaseList != null)
                        ValraRenLibrary.ELVAVELFreeUpMemory.GamingCenterHelper.TermialProcesses(ArrayReleaseList);
                }
            }
            g_LimitProgressValue = 70;

            ValraRenLibrary.ELVAVELFreeUpMemory.GamingCenterHelper.CleanWorkingSet(0);

            //---------------

            g_LimitProgressValue = 80;
        }
        //---------------------------------------------------------
        void background_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            g_LimitProgressValue = 100;
        }

        //---------------------------------------------------------
        void g_DispatcherTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer _dispatcherTimer = sender as DispatcherTimer;

            if (_dispatcherTimer != null)
            {
                // Tag carries the last reported value. StartToFreeMemory seeds it with an int 0,
                // which this unboxing cast requires.
                int _progress_value = (int)(_dispatcherTimer.Tag);                

                // Example with a limit of 10: tag 0 reports 10, and tag 10 reports 20. Tag 20 is
                // then above the limit, so ticks do nothing until the worker raises it. The timer
                // keeps ticking meanwhile, because Stop is only reached inside this branch.
                if (_progress_value <= g_LimitProgressValue)
                {
                    _dispatcherTimer.Stop();

                    _progress_value += 10;
                    _dispatcherTimer.Tag = _progress_value;

                    // At 100 the timer is left stopped and the after reading is taken, so
                    // ComputeFreeMemory has both readings only once 100 has been reported.
                    if (_progress_value < 100)
                    {
                        _dispatcherTimer.Start();
                    }
                    else
                    {
                        ValraRenLibrary.ELVAVELFreeUpMemory.GamingCenterHelper.GetUsedMemorySize(ref g_AfterUsedMemorySize);
                    }     

                    if (g_ProgressValueEvent != null)
                        g_ProgressValueEvent(_progress_value);
                }
            }
        }
        //---------------------------------------------------------
        public void StartToFreeMemory(bool IsDeleteProcess)
        {
            if (!g_background.IsBusy)
            {
                // The limit is reset to 0 before the worker starts, so a leftover 100 from the
                // previous run cannot let the timer race to the end.
                g_LimitProgressValue = 0;
                g_background.RunWorkerAsync(IsDeleteProcess);

                g_DispatcherTimer.Tag = 0;
                g_DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
                g_DispatcherTimer.Start();
            }
        }
        //---------------------------------------------------------
        //---------------------------------------------------------
        public uint ComputeFreeMemory
        {
            get 
            {
                // The unsigned subtraction is guarded: 5000 before and 4200 after gives 800, while
                // an after reading of 5200 gives 0 instead of wrapping around.
                if (g_BeforeUsedMemorySize > g_AfterUsedMemorySize)
                    return g_BeforeUsedMemorySize - g_AfterUsedMemorySize;

                return 0;
            }
        }
        //---------------------------------------------------------
    }
    //---------------------------------------------------------
}
