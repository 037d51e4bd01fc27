using System;
using Agilent.TMFramework.ComponentModel;

namespace Measurement
{
	/// <summary>
	/// Measures the mean level of a simulated 1 V source and passes when it lies within 1 V +/- 10 mV.
	/// </summary>
	public class MeanLevel : TmExecutable
	{
		public int Samples = 10;
		public double Mean;

		protected override void UserRun()
		{
			double sum = 0;
			for (int i = 0; i < Samples; i++)
			{
				PauseService.Check(this);
				sum += 1.0 + 0.02 * Math.Sin(i);
			}
			Mean = sum / Samples;
			SetOutcome(Math.Abs(Mean - 1.0) <= 0.01 ? Outcome.Pass : Outcome.Fail);
		}
	}

	public static class Program
	{
		public static void Main()
		{
			MeanLevel level = new MeanLevel();
			level.Samples = (int)ConfigurationData.GetData(level, "appSettings/Samples", 10);
			level.StateChanged += (sender, e) => Console.WriteLine("{0} -> {1}", e.PreviousState, e.State);

			level.Run();

			Console.WriteLine("Mean of {0} samples: {1:F4} V, outcome {2}", level.Samples, level.Mean, level.Outcome);
		}
	}
}
