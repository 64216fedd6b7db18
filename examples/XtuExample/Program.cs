namespace BravaRex.Examples
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using BravaRex.Common;
    using BravaRex.HardwareAccess;
    using BravaRex.HardwareServices;
    using BravaRex.XtuApplication;
    using BravaRex.XtuApplication.EvritraUtility;

    /// <summary>
    /// Starts the tuning stack on a simulator file, lists its controls, proposes and activates the change given
    /// on the command line, monitors for two seconds and prints the service information.
    /// Usage: XtuExample [controlId value [simulatorFile]]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string simulatorFile = args.Length > 2 ? args[2] : Path.Combine(AppContext.BaseDirectory, "SystemSimulator", "SampleSimulation.txt");
            ServiceStateNotification host = Bootstrapper.Initialize(
                new Dictionary<string, object> { { "enableHardwareRecording", false }, { "simulatorFile", simulatorFile } },
                typeof(ServicesUnityInitializer).Assembly,
                typeof(HardwareAccessUnityInitializer).Assembly,
                typeof(ITuning).Assembly);

            // A host starts the application services: persistence re-applies the changes saved by the last run.
            IoC.Resolve<IApplicationPersistence>();
            IoC.Resolve<IGraphicsDriverResetAgent>();
            IoC.Resolve<IEvritraApp>();
            ITuning tuning = IoC.Resolve<ITuning>();

            Console.WriteLine("Controls (id: active [default] supported values):");
            foreach (ProposableTuningControl control in tuning.AvailableControls)
            {
                List<decimal> values = control.SupportedValues.ToList();
                Console.WriteLine(
                    "  {0}: {1} [{2}] {3}{4}",
                    control.ControlId,
                    control.Active,
                    control.Default,
                    values.Count <= 4 ? string.Join(", ", values) : string.Format("{0}..{1} ({2} values)", values.Min(), values.Max(), values.Count),
                    control.RebootRequired ? ", needs a reboot" : string.Empty);
            }

            if (args.Length >= 2)
            {
                var proposal = new List<TuningProposal> { new TuningProposal { ControlId = uint.Parse(args[0], CultureInfo.InvariantCulture), ProposedValue = decimal.Parse(args[1], CultureInfo.InvariantCulture) } };
                IList<TuningProposalResult> results;
                bool rebootRequired;
                bool valid = tuning.ProposeChange(proposal, out results, out rebootRequired);
                Console.WriteLine("Proposal {0} = {1}: {2}, reboot required: {3}", args[0], args[1], valid ? "valid" : "refused", rebootRequired);
                foreach (TuningProposalResult result in results ?? new List<TuningProposalResult>())
                {
                    Console.WriteLine("  {0} -> {1}{2}", result.ControlId, result.ProposedValue, result.Enabled ? string.Empty : " (disabled)");
                }

                if (valid)
                {
                    Console.WriteLine("Activation: {0}", tuning.ActivateChanges(false, XtuHardwareConstants.XtuTuningDelay) ? "done" : "failed, restored");
                }
            }

            IMonitoring monitoring = IoC.Resolve<IMonitoring>();
            monitoring.Start();
            Thread.Sleep(2500);
            monitoring.Stop();
            Console.WriteLine("Monitors:");
            foreach (KeyValuePair<uint, decimal> monitor in monitoring.CurrentValues.OrderBy(m => m.Key))
            {
                Console.WriteLine("  {0}: {1}", MonitorIdHelper.MonitorIdToString(monitor.Key), monitor.Value);
            }

            Console.WriteLine("Service information:");
            foreach (KeyValuePair<string, string> item in IoC.Resolve<IServiceInformation>().GetServiceInformation())
            {
                Console.WriteLine("  {0}: {1}", item.Key, item.Value);
            }

            // The service shuts down: persistence saves the activated runtime changes.
            host.RaiseServiceShutDown();
            return 0;
        }
    }
}
