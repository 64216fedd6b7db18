/*
 * Queries a GPU control library for the reason the GPU's performance is currently being limited,
 * then polls it every three seconds and reports a text label through NotifyStatus. EanblePerfLimit
 * must run first: it creates and initializes the helper, reads the first reason code and creates
 * the timer only on success; otherwise it uninitializes and drops the helper. IsStartMonitor then
 * pauses or resumes that timer. The tick handler and the label mapping share ProlicyID, which each
 * poll overwrites.
 */
using System;
using ROGGPUControlLibrary;
using System.Windows.Threading;

namespace ValraRen.TallaVan.Model 
{
    public class GPUPerfLimiterHelper
    {
        /// <summary>
        /// Non-null only after EanblePerfLimit succeeds; the tick handler skips polling while it is
        /// null.
        /// </summary>
        ROGGPUControlHelper                 g_ROGGPUControlHelper = null;
        /// <summary>
        /// Last reason code read from GetPerfLimiter; starts at 0, which maps to "Power".
        /// </summary>
        int                                 ProlicyID = 0;

        public Action<String>           NotifyStatus = null;
        DispatcherTimer                     g_displathcerTimer = null;

        public bool EanblePerfLimit()
        {
            bool bRetVal = false;
            g_ROGGPUControlHelper = new ROGGPUControlHelper();
            // Success needs both Initialization(1) to return true and GetPerfLimiter to return 0;
            // any other return code leaves bRetVal false.
            if (g_ROGGPUControlHelper.Initialization(1))
            {
                bRetVal = g_ROGGPUControlHelper.GetPerfLimiter(ref ProlicyID) == 0;
            }
            if (bRetVal)
            {
                // Reports the first reason at once instead of waiting three seconds for the first
                // tick.
                DisplayMessageChangeEvent();
                g_displathcerTimer = new DispatcherTimer();
                // A new DispatcherTimer has a zero Interval, so adding three seconds gives a
                // 3-second period; ticks run on the creating thread's dispatcher.
                g_displathcerTimer.Interval += new TimeSpan(0, 0, 3);
                g_displathcerTimer.Tick += g_displathcerTimer_Tick;
                g_displathcerTimer.Start();
            }
            else
            {
                g_ROGGPUControlHelper.UnInitialization();
                g_ROGGPUControlHelper = null;
            }
            return bRetVal;
        }

        public bool IsStartMonitor
        {
            get
            {
                // False until EanblePerfLimit succeeds, because the timer only exists after that.
                return null != g_displathcerTimer && g_displathcerTimer.IsEnabled;
            }
            set
            {
                if(null != g_displathcerTimer)
                {
                    if (value)
                        g_displathcerTimer.Start();
                    else
                        g_displathcerTimer.Stop();
                }
                // Setting true reports the current label even when no timer exists, using whatever
                // ProlicyID holds.
                if (value)
                    DisplayMessageChangeEvent();
            }
        }

        private void Free()
        {
            if (null != g_ROGGPUControlHelper)
                g_ROGGPUControlHelper.UnInitialization();
            g_ROGGPUControlHelper = null;
        }

        private void g_displathcerTimer_Tick(object sender, EventArgs e)
        {
            if (null != g_ROGGPUControlHelper && null != NotifyStatus)
            {
                // The return code is not checked, so the label is sent again with whatever
                // ProlicyID holds after the call.
                g_ROGGPUControlHelper.GetPerfLimiter(ref ProlicyID);
                DisplayMessageChangeEvent();
            }
        }

        private void DisplayMessageChangeEvent()
        {
            Object TextMessage = null;
            try
            {
                // Codes 0 to 5 map to a label; any other code, e.g. 7, leaves TextMessage null and
                // no notification is sent.
                switch (ProlicyID)
                {
                    case 0:
                        TextMessage = "Power";
                        break;
                    case 1:
                        TextMessage = "Thermal";
                        break;
                    case 2:
                        TextMessage = "Voltage";
                        break;
                    case 3:
                        TextMessage = "Operating";
                        break;
                    case 4:
                        TextMessage = "Utilization";
                        break;
                    case 5:
                        TextMessage = "SLI gpu boost sync";
                        break;
                }
            }
            catch (Exception) { }
            if (null != TextMessage && null != NotifyStatus)
            {
                NotifyStatus.Invoke(TextMessage.ToString());
            }
        }
    }
}
