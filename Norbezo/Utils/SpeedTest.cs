/*
 * Times an action by calling it Iterations times in each of Times batches, with one stopwatch per
 * batch, and reports statistics over the batch timings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Norbezo.Utils
{
    [DebuggerDisplay("Average = {Average}")]
    class SpeedTest
    {
        public int Iterations { get; set; }
        public int Times { get; set; }
        public List<Stopwatch> Watches { get; set; }
        public Action Function { get; set; }

        /// <summary>
        /// Min, Max and Average give milliseconds per batch, not per call, and they throw while
        /// Watches is empty, as it is before the first Test.
        /// </summary>
        public long Min
        {
            get
            {
                return Watches.Min(s => s.ElapsedMilliseconds);
            }
        }
        public long Max
        {
            get
            {
                return Watches.Max(s => s.ElapsedMilliseconds);
            }
        }
        public double Average{ get
            {
                return Watches.Average(s => s.ElapsedMilliseconds);
            }
        }

        public SpeedTest(Action func)
        {
            Times = 10;
            Iterations = 100000;
            Function = func;
            Watches = new List<Stopwatch>();
        }

        public void Test()
        {
            // Clearing means each run replaces the last one; with the defaults a run is 10 batches
            // of 100000 calls.
            this.Watches.Clear();
            for (int i = 0; i < Times; i++)
            {
                Stopwatch sw = Stopwatch.StartNew();
                for(int j = 0; j < Iterations; j++)
                {
                    Function();
                }
                sw.Stop();
                Watches.Add(sw);
            }
        }
    }
}
