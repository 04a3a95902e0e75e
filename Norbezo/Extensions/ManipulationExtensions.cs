using System;
using System.Windows.Input;

namespace Norbezo.Extensions
{
    public static class ManipulationExtensions
    {
        /// <summary>
        /// A manipulation that moved under 10 px on both axes is a tap, the same threshold as
        /// LoopingListBox.
        /// </summary>
        public static bool IsTap(this ManipulationDelta manipulation)
        {
            return (Math.Abs(manipulation.Translation.X) < 10) && (Math.Abs(manipulation.Translation.Y) < 10);
        }
    }
}
